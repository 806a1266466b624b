using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Android.Graphics;

namespace APP_WebServers
{
    /// <summary>
    /// 加密解密、网络图片和定长文本的公共方法
    /// </summary>
    public static class CEncoder
    {
        //密码加密用的固定密钥和向量（同一明文总是得到同一密文，数据库中按密文比较）
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("XST@taldefen2020");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("SELTEFEN_XST_IV!");

        //只对学校文件服务器放行它的自签名证书
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                errors == SslPolicyErrors.None || request.RequestUri.Authority == new Uri("https://" + CommonParameters.httpServerIP).Authority
        })
        { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// 加密（AES + Base64）
        /// </summary>
        public static string Encode(string Text)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] Bytes = Encoding.UTF8.GetBytes(Text ?? "");
                return Convert.ToBase64String(aes.CreateEncryptor(Key, IV).TransformFinalBlock(Bytes, 0, Bytes.Length));
            }
        }

        /// <summary>
        /// 解密，Encode 的逆运算；不是密文时原样返回
        /// </summary>
        public static string Decode(string Text)
        {
            try
            {
                using (Aes aes = Aes.Create())
                {
                    byte[] Bytes = Convert.FromBase64String(Text);
                    return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(Bytes, 0, Bytes.Length));
                }
            }
            catch
            {
                return Text;
            }
        }

        /// <summary>
        /// 从文件服务器下载文件内容
        /// </summary>
        public static Task<byte[]> GetBytesFromUrl(string url)
        {
            return Http.GetByteArrayAsync(url);
        }

        /// <summary>
        /// 下载网络图片，失败返回 null
        /// </summary>
        public static async Task<Bitmap> GetImageBitmapFromUrl(string url)
        {
            try
            {
                byte[] Bytes = await GetBytesFromUrl(url);
                return BitmapFactory.DecodeByteArray(Bytes, 0, Bytes.Length);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 左补齐到指定显示宽度（汉字算两个字符宽）
        /// </summary>
        /// <param name="isCut">超长时是否截断</param>
        public static string GetFixedLength_PadLeft(this string Text, int Length, char PaddingChar, bool isCut = false)
        {
            string Cut = FitWidth(Text, Length, isCut, out int Pad);
            return new string(PaddingChar, Pad) + Cut;
        }

        /// <summary>
        /// 右补齐到指定显示宽度（汉字算两个字符宽）
        /// </summary>
        /// <param name="isCut">超长时是否截断</param>
        public static string GetFixedLength_PadRight(this string Text, int Length, char PaddingChar, bool isCut = false)
        {
            string Cut = FitWidth(Text, Length, isCut, out int Pad);
            return Cut + new string(PaddingChar, Pad);
        }

        private static string FitWidth(string Text, int Length, bool isCut, out int Pad)
        {
            Text = Text ?? "";
            int Width = 0;
            for (int i = 0; i < Text.Length; i++)
            {
                int w = Text[i] > 127 ? 2 : 1;
                if (isCut && Width + w > Length)
                {
                    Text = Text.Substring(0, i);
                    break;
                }
                Width += w;
            }
            Pad = Math.Max(0, Length - Width);
            return Text;
        }
    }
}
