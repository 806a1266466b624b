using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using Android.Graphics;

namespace APP_WebServers
{
    /// <summary>
    /// 压缩工具：服务器返回的数据集解压，上传前的图片压缩
    /// </summary>
    public static class ZipTools
    {
        /// <summary>
        /// 解压服务器返回的数据集（Base64 → GZip → 带架构的 DataSet XML）
        /// </summary>
        /// <param name="zipString">GetDataSet 返回的字符串</param>
        /// <returns></returns>
        public static DataSet DecompressionDataSet(string zipString)
        {
            DataSet ds = new DataSet();
            using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(zipString)), CompressionMode.Decompress))
            {
                ds.ReadXml(gzip, XmlReadMode.ReadSchema);
            }
            return ds;
        }

        /// <summary>
        /// 按比例缩小图片到最大宽高以内，另存为 JPEG
        /// </summary>
        /// <param name="sourceFile">原图</param>
        /// <param name="destFile">压缩后的图</param>
        /// <param name="maxWidth">最大宽度</param>
        /// <param name="maxHeight">最大高度</param>
        public static void ResizeImage(string sourceFile, string destFile, int maxWidth, int maxHeight)
        {
            Bitmap source = BitmapFactory.DecodeFile(sourceFile);
            double scale = Math.Min(1.0, Math.Min((double)maxWidth / source.Width, (double)maxHeight / source.Height));
            Bitmap target = Bitmap.CreateScaledBitmap(source, Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale)), true);
            using (FileStream stream = new FileStream(destFile, FileMode.Create))
            {
                target.Compress(Bitmap.CompressFormat.Jpeg, 80, stream);
            }
            if (target != source)
            {
                source.Recycle();
            }
            target.Recycle();
        }
    }
}
