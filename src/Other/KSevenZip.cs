using System;
using System.Buffers.Binary;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	/// <summary>
	/// LZMA in the 7-zip SDK "LZMA alone" layout: 5 property bytes, the uncompressed size (8 bytes, little-endian), the stream.
	/// The coding itself is handed on to SharpCompress. The server stand-in compiles this same file.
	/// </summary>
	public class KSevenZip
	{
		public static byte[] sCompress(byte[] inputBytes)
		{
			MemoryStream streamOut = new MemoryStream();
			byte[] properties;
			using(LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, streamOut)){
				lzma.Write(inputBytes, 0, inputBytes.Length);
				properties = lzma.Properties;
			}
			byte[] body = streamOut.ToArray();
			byte[] rtv = new byte[properties.Length + 8 + body.Length];
			Array.Copy(properties, rtv, properties.Length);
			BinaryPrimitives.WriteInt64LittleEndian(new Span<byte>(rtv, properties.Length, 8), inputBytes.Length);
			Array.Copy(body, 0, rtv, properties.Length + 8, body.Length);
			return rtv;
		}

		public static byte[] sDecompress(byte[] inputBytes)
		{
			byte[] properties = new byte[5];
			Array.Copy(inputBytes, properties, 5);
			long outSize = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(inputBytes, 5, 8));
			if(outSize == 0){
				return new byte[0]; // SharpCompress's decoder reads a symbol even when none is due
			}
			MemoryStream streamIn = new MemoryStream(inputBytes, 13, inputBytes.Length - 13);
			MemoryStream streamOut = new MemoryStream();
			Decoder decoder = new Decoder();
			decoder.SetDecoderProperties(properties);
			decoder.Code(streamIn, streamOut, streamIn.Length, outSize, null);
			return streamOut.ToArray();
		}
	}
}
