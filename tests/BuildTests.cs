using APP_WebServers;
using CN.Jiguang.Api;
using Xunit;

namespace XST.Tests
{
    public class EncoderTests
    {
        [Fact]
        public void EncodeIsReversibleAndHidesThePassword()
        {
            string coded = CEncoder.Encode("密码123");
            Assert.NotEqual("密码123", coded);
            Assert.Equal(coded, CEncoder.Encode("密码123"));
            Assert.Equal("密码123", CEncoder.Decode(coded));
        }

        [Fact]
        public void PadsCountChineseAsTwoColumns()
        {
            Assert.Equal("张三  ", "张三".GetFixedLength_PadRight(6, ' '));
            Assert.Equal("  张三", CEncoder.GetFixedLength_PadLeft("张三", 6, ' '));
            Assert.Equal("张三", "张三丰".GetFixedLength_PadRight(5, ' ', true).TrimEnd());
        }
    }

    [Collection("phone")]
    public class BindingTests
    {
        [Fact]
        public void JCoreManagerCallsReachTheJCoreSideAndComeBack()
        {
            var context = new Android.App.Application();
            JCoreManager.DebugMode = true;
            Assert.True(JCoreManager.DebugMode);
            JCoreManager.Init(context);
            Assert.True(JCore.JCoreState.Inited);
            Assert.Same(context.ApplicationContext, JCoreManager.GetAppContext(context));
            JCoreManager.Register(context, "JPUSH");
            Assert.Contains("JPUSH", JCore.JCoreState.Registrations);
            JCoreManager.DebugMode = false;
            Assert.False(JCore.JCoreState.DebugMode);
        }
    }
}
