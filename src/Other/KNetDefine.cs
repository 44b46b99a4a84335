/*
 * Holds shared constants for server communication: the endpoint address, reply field keys, local
 * version-control file names, a compression switch and a failed-connection hint.
 */
namespace KNet
{
	public class KNetDefine
	{
		/// <summary>
		/// Read once when the class is first used. If RUNNER_SERVER_ADDRESS is unset, the local
		/// default applies.
		/// </summary>
		public static readonly string SERVER_ADDRESS = System.Environment.GetEnvironmentVariable("RUNNER_SERVER_ADDRESS") ?? "http://127.0.0.1:8080/EndlessRunnerServer/entrance.jsp";
		public const string CONNECT_REQUEST_CODE = "_result_code";
		public const string CONNECT_RTV_ERR_MESSAGE = "_err_message";
		public const string IN_RESOURCES_LOCAL_VERSION_CTRL_FILE_IN = "local_version_ctrl";
		public const string LOCAL_VERSION_CTRL_FILE = "local_version_ctrl.bin";
		public const bool USE_ZIP_COMPRESS = true;

		public static string STR_HINT_CANNOT_CONNECT_TO_HOST = "服务器无法正常连接!";
	}
}
