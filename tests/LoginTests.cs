using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.Services;
using ApiModel = ALMEVIA.PC.APIServices.ApiModel;
using UserService = ALMEVIA.PC.APIServices.UserService;
using ALMEVIA.PC.Stubs;
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace ALMEVIA.PC.Tests
{
    /// <summary>Starts the stubs/ API server on a free local port and points the client's ApiHost at it.</summary>
    public class StubFixture : IDisposable
    {
        readonly ApiStubServer server;
        public StubFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ServiceApiClient.ServiceApiConfig.ApiHost = $"http://localhost:{port}/";
            server = new ApiStubServer(ServiceApiClient.ServiceApiConfig.ApiHost);
            server.Start();
        }
        public void Dispose() => server.Stop();

        /// <summary>Signs up a fresh account through the protocol's register call.</summary>
        public static string Register(string password)
        {
            string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var r = ServiceApiClient.ApiPost<ApiModel.User.LoginResult>("user/register", new { account, passWord = password });
            Assert.Equal(200, r.code);
            return account;
        }

        public static void SignIn(string account, string password)
        {
            var login = UserService.Login(new ApiModel.User.LoginPost { account = account, passWord = password });
            GlobalInfo.UserKey = login.data.userKey;
            GlobalInfo.AccessToken = login.data.accessToken;
            GlobalInfo.UserId = login.data.userId;
        }
    }

    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubFixture> { }

    [Collection("stub")]
    public class LoginTests
    {
        [Fact]
        public void LoginThenProfileUsesTheUserKey()
        {
            string account = StubFixture.Register("secret1");
            var login = UserService.Login(new ApiModel.User.LoginPost { account = account, passWord = "secret1", clientVersion = GlobalInfo.ClientVersion });
            Assert.Equal(200, login.code);
            GlobalInfo.UserKey = login.data.userKey;
            GlobalInfo.AccessToken = login.data.accessToken;
            var info = UserService.UserInfo();
            Assert.Equal(account, info.data.account);
            Assert.Equal(login.data.userId, info.data.userId);
            Assert.True(UserService.Feedback(new ApiModel.User.FeedbackPost { content = "提醒声音太小" }).data.result);
        }

        [Fact]
        public void WrongPasswordAndStaleTokenAreRefused()
        {
            string account = StubFixture.Register("secret1");
            var wrong = LoginService.Login(account, "nope");
            Assert.False(wrong.IsSuccess);
            Assert.Contains("密码错误", wrong.Msg);
            Assert.Equal(-2, LoginService.LoginByAccessToken("stale").Code);
        }
    }
}
