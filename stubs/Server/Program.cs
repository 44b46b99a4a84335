// Stand-in for the game server (EndlessRunnerServer/entrance.jsp), which is not rebuilt: a plain HTTP server that takes the
// form field "d" as KNetMgr.sEncodeServerNetData writes it and answers each KNet.NetAction (Store.cs) as KNetMgr decodes it.
// Everything it keeps is in memory and lost on exit. A request with ?week_offset=N moves its week on by N to try a new week.
// Usage: Server [address]   (default KNetDefine.SERVER_ADDRESS: RUNNER_SERVER_ADDRESS, else http://127.0.0.1:8080/...)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;
using KNet;

public static class Program
{
	static readonly JsonSerializerOptions JSON_OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static void Main(string[] args)
	{
		string address = args.Length > 0 ? args[0] : KNetDefine.SERVER_ADDRESS;
		Uri uri = new Uri(address);
		string prefix = uri.Scheme + "://" + uri.Authority + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("listening on " + prefix);
		Store store = new Store();
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			if (context.Request.QueryString["week_offset"] != null)
			{
				store.weekOffset += int.Parse(context.Request.QueryString["week_offset"]);
			}
			string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			byte[] reply = Encoding.UTF8.GetBytes(Answer(store, HttpUtility.ParseQueryString(form)["d"]));
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	// d = head "1" + Base64(LZMA(json)) or head "0" + GZipManager.Zip(json); the reply goes back the same way, without the head.
	static string Answer(Store store, string d)
	{
		bool lzma = d?.StartsWith("0") != true;
		string action = "?";
		JsonObject reply;
		try
		{
			string json = lzma ? Encoding.UTF8.GetString(SevenZip.KSevenZip.sDecompress(Convert.FromBase64String(d.Substring(1)))) : GZipManager.UnZip(d.Substring(1));
			JsonElement request = JsonDocument.Parse(json).RootElement;
			NetAction netAction = (NetAction)Store.Int(request, "_game_request_id");
			action = netAction.ToString();
			reply = store.Handle(netAction, Store.Str(request, "_device_id"), request.GetProperty("_code_data"));
			reply[KNetDefine.CONNECT_REQUEST_CODE] = (int)RESULT_CODE.OK;
		}
		catch (Exception e)
		{
			reply = new JsonObject { [KNetDefine.CONNECT_REQUEST_CODE] = -1, [KNetDefine.CONNECT_RTV_ERR_MESSAGE] = e.Message };
		}
		Console.WriteLine(action + " " + reply[KNetDefine.CONNECT_REQUEST_CODE] + (reply.ContainsKey(KNetDefine.CONNECT_RTV_ERR_MESSAGE) ? " " + reply[KNetDefine.CONNECT_RTV_ERR_MESSAGE] : ""));
		string text = reply.ToJsonString(JSON_OPTIONS);
		return lzma ? Convert.ToBase64String(SevenZip.KSevenZip.sCompress(Encoding.UTF8.GetBytes(text))) : GZipManager.Zip(text);
	}
}
