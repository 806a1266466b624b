namespace APP_WebServers
{
    /// <summary>
    /// 极光推送示例中的工具方法
    /// </summary>
    public class ExampleUtil
    {
        /// <summary>
        /// 字符串为空或只有空白
        /// </summary>
        public static bool isEmpty(string s)
        {
            return s == null || s.Trim().Length == 0;
        }
    }
}
