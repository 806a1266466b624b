using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using CN.Jpush.Android.Api;

namespace APP_WebServers
{
    /// <summary>
    /// 极光推送别名操作助手：按 sequence 记下发出的操作，回调时取回
    /// </summary>
    public class TagAliasOperatorHelper
    {
        private const string TAG = "JIGUANG-TagAliasHelper";

        public static int sequence = 1;
        public const int ACTION_SET = 2;
        public const int ACTION_DELETE = 3;
        public const int ACTION_GET = 5;

        //6002 超时、6014 服务器繁忙：一分钟后重试
        private const int RETRY_DELAY = 1000 * 60;

        private static readonly TagAliasOperatorHelper mInstance = new TagAliasOperatorHelper();
        private readonly Dictionary<int, TagAliasBean> setActionCache = new Dictionary<int, TagAliasBean>();

        private TagAliasOperatorHelper()
        {
        }

        public static TagAliasOperatorHelper Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// 发出别名操作
        /// </summary>
        public void handleAction(Context context, int sequence, TagAliasBean tagAliasBean)
        {
            if (tagAliasBean == null || !tagAliasBean.isAliasAction)
            {
                Logger.w(TAG, "unsupport action");
                return;
            }
            lock (setActionCache)
            {
                setActionCache[sequence] = tagAliasBean;
            }
            switch (tagAliasBean.action)
            {
                case ACTION_GET:
                    JPushInterface.GetAlias(context, sequence);
                    break;
                case ACTION_DELETE:
                    JPushInterface.DeleteAlias(context, sequence);
                    break;
                case ACTION_SET:
                    JPushInterface.SetAlias(context, sequence, tagAliasBean.alias);
                    break;
                default:
                    Logger.w(TAG, "unsupport alias action type");
                    break;
            }
        }

        /// <summary>
        /// 别名操作结果
        /// </summary>
        public void onAliasOperatorResult(Context context, JPushMessage jPushMessage)
        {
            Logger.i(TAG, "action - onAliasOperatorResult, sequence:" + jPushMessage.Sequence + ",alias:" + jPushMessage.Alias);
            TagAliasBean tagAliasBean = Remove(jPushMessage.Sequence);
            if (tagAliasBean == null)
            {
                Logger.w(TAG, "获取缓存记录失败");
                return;
            }
            if (jPushMessage.ErrorCode == 0)
            {
                if (tagAliasBean.action == ACTION_GET)
                {
                    tagAliasBean.alias = jPushMessage.Alias;
                }
                Logger.i(TAG, getActionStr(tagAliasBean.action) + " alias success");
                return;
            }
            Logger.e(TAG, "Failed to " + getActionStr(tagAliasBean.action) + " alias, errorCode:" + jPushMessage.ErrorCode);
            if (jPushMessage.ErrorCode == 6002 || jPushMessage.ErrorCode == 6014)
            {
                Task.Delay(RETRY_DELAY).ContinueWith(t => handleAction(context, Interlocked.Increment(ref TagAliasOperatorHelper.sequence), tagAliasBean));
            }
        }

        /// <summary>
        /// 标签操作结果（本程序只用别名）
        /// </summary>
        public void onTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            LogResult("onTagOperatorResult", jPushMessage);
        }

        public void onCheckTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            LogResult("onCheckTagOperatorResult", jPushMessage);
        }

        public void onMobileNumberOperatorResult(Context context, JPushMessage jPushMessage)
        {
            LogResult("onMobileNumberOperatorResult", jPushMessage);
        }

        private void LogResult(string action, JPushMessage jPushMessage)
        {
            Remove(jPushMessage.Sequence);
            Logger.i(TAG, "action - " + action + ", sequence:" + jPushMessage.Sequence + ",errorCode:" + jPushMessage.ErrorCode);
        }

        private TagAliasBean Remove(int sequence)
        {
            lock (setActionCache)
            {
                setActionCache.Remove(sequence, out TagAliasBean tagAliasBean);
                return tagAliasBean;
            }
        }

        private static string getActionStr(int actionType)
        {
            switch (actionType)
            {
                case ACTION_SET:
                    return "set";
                case ACTION_DELETE:
                    return "delete";
                case ACTION_GET:
                    return "get";
            }
            return "unkonw operation";
        }

        /// <summary>
        /// 一次标签或别名操作
        /// </summary>
        public class TagAliasBean
        {
            public int action;
            public string alias;
            public bool isAliasAction;

            public override string ToString()
            {
                return "TagAliasBean{action=" + action + ", alias='" + alias + "', isAliasAction=" + isAliasAction + "}";
            }
        }
    }
}
