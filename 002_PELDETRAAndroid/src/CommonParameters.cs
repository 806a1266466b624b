/*
 * Holds app-wide settings as mutable static fields: server endpoints read from environment
 * variables with built-in fallbacks, URLs and local paths for downloading an update descriptor and
 * package, and size and dimension limits for uploaded images and photos.
 */
using System;
using System.IO;

namespace APP_WebServers
{
    /// <summary>
    /// 系统中能重复用到的参数 
    /// </summary>
    public static class CommonParameters
    {
        /// <summary>
        /// Static fields initialize in textual order, so httpServerIP must stay above httpServerUri
        /// and the download URLs that embed it. Changing httpServerIP later does not rebuild those
        /// strings.
        /// </summary>
        public static string httpServerIP = System.Environment.GetEnvironmentVariable("XST_HTTP_SERVER") ?? "xst-server.example:13005"; //internet webservice ip
        public static string ftpServerIP = System.Environment.GetEnvironmentVariable("XST_FTP_SERVER") ?? "xst-server.example:21"; //internet ftp ip
        /// <summary>
        /// The {0} placeholder is left to be filled by a later string.Format.
        /// </summary>
        public static string httpServerUri = "https://" + httpServerIP + "/seltefen/SELTEFEN_XST/{0}"; //文档中Web服务调用路径[用于Picasso附件图片]
        /// <summary>
        /// Both downloaded update files are stored under this folder on external storage.
        /// </summary>
        public static string LocalLogindirPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/XST_DownLoad";
        public static string urlToDownload_Xml = string.Format("https://{0}/DownLoad/SELTEFEN_Update/SELTEFEN_Android_Version.xml", httpServerIP);
        public static string LocalUpdatefilePath_Xml = Path.Combine(LocalLogindirPath, "SELTEFEN_Android_Version.xml");
        public static string urlToDownload_Apk = string.Format("https://{0}/DownLoad/SELTEFEN_Update/taldefen.XST-Signed.apk", httpServerIP);
        public static string LocalUpdatefilePath_Apk = Path.Combine(LocalLogindirPath, "taldefen.XST-Signed.apk");

        /// <summary>
        /// 可上传大小2M
        /// </summary>
        public static int ImageSize = 1024 * 1024 * 2;
        /// <summary>
        /// 可上传图片最大宽度
        /// </summary>
        public static int ImageMaxWidth = 1024;
        /// <summary>
        /// 可上传图片最大高度
        /// </summary>
        public static int ImageMaxHeight = 576;
        /// <summary>
        /// The photo limit is 1024 * 1024 = 1,048,576 bytes, half of ImageSize's 2,097,152. The 413
        /// by 626 bounds are portrait, while the image bounds are landscape.
        /// </summary>
        public static int PhotoSize = 1024 * 1024;
        public static int PhotoMaxWidth = 413;
        public static int PhotoMaxHeight = 626;        
    }
}
