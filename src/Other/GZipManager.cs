using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// GZip + Base64 of a UTF-8 string: the net data form KNetMgr uses when 7zip is off (head "0").
/// </summary>
public class GZipManager
{
	public static string Zip(string value)
	{
		byte[] inputBytes = Encoding.UTF8.GetBytes(value);
		MemoryStream streamOut = new MemoryStream();
		using(GZipStream gzip = new GZipStream(streamOut, CompressionMode.Compress)){
			gzip.Write(inputBytes, 0, inputBytes.Length);
		}
		return Convert.ToBase64String(streamOut.ToArray());
	}

	public static string UnZip(string value)
	{
		MemoryStream streamOut = new MemoryStream();
		using(GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(value)), CompressionMode.Decompress)){
			gzip.CopyTo(streamOut);
		}
		return Encoding.UTF8.GetString(streamOut.ToArray());
	}
}
