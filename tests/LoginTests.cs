/*
 * Shared setup and sign-in tests for the suite, run against a local stub API server. A module
 * initializer runs before any test and swaps the SQLite native library and the config folder.
 * StubFixture is shared by every class in the "stub" collection: it starts one server for the
 * whole run, and its static helpers create accounts and sign in. SignIn only copies the API tokens
 * into GlobalInfo, while SignInThroughServices also opens the local store. The tests check the
 * stored last login, sign-in by access token, and refusals of a wrong password or a stale token.
 */
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.Services;
using ApiModel = ALMEVIA.PC.APIServices.ApiModel;
using UserService = ALMEVIA.PC.APIServices.UserService;
using ALMEVIA.PC.Stubs;
using System;
using System.Net;
using System.Net.Sockets;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

namespace ALMEVIA.PC.Tests
{
    static class TestStart
    {
        /// <summary>The local store opens with SQLite3MC, and its files go to a fresh config folder.</summary>
        [ModuleInitializer]
        internal static void Init()
        {
            // Only the "e_sqlite3" import is redirected; returning IntPtr.Zero for any other name
            // leaves its loading to the default resolver.
            NativeLibrary.SetDllImportResolver(typeof(SQLiteConnection).Assembly, (n, a, p) => n == "e_sqlite3" ? NativeLibrary.Load("sqlite3mc", a, p) : IntPtr.Zero);
            // A new temporary directory is created on each run, so no files from an earlier run
            // are read back.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().CreateSubdirectory("config").FullName);
        }
    }

    /// <summary>Starts the stubs/ API server on a free local port and points the client's ApiHost at it.</summary>
    public class StubFixture : IDisposable
    {
        readonly ApiStubServer server;
        public StubFixture()
        {
            // Port 0 lets the OS choose a free port. The probe is stopped before the server binds,
            // so the port is only very likely to be still free.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // ApiHost is static and is set before the server is built from it, so every client
            // call in every test goes to this server.
            ServiceApiClient.ServiceApiConfig.ApiHost = $"http://localhost:{port}/";
            server = new ApiStubServer(ServiceApiClient.ServiceApiConfig.ApiHost);
            server.Start();
        }
        /// <summary>
        /// Runs once, after the last test in the collection.
        /// </summary>
        public void Dispose() => server.Stop();

        /// <summary>Signs up a fresh account through the protocol's register call.</summary>
        public static string Register(string password)
        {
            // For example "u" plus the first 8 hex digits of a new GUID, such as "u3f2a9c1b", so
            // each test gets its own account on the shared server.
            string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var r = ServiceApiClient.ApiPost<ApiModel.User.LoginResult>("user/register", new { account, passWord = password });
            Assert.Equal(200, r.code);
            return account;
        }

        public static void SignIn(string account, string password)
        {
            var login = UserService.Login(new ApiModel.User.LoginPost { account = account, passWord = password });
            // These static values are what later API calls send, so the calls that follow run as
            // this account. No local store is opened here.
            GlobalInfo.UserKey = login.data.userKey;
            GlobalInfo.AccessToken = login.data.accessToken;
            GlobalInfo.UserId = login.data.userId;
        }

        /// <summary>Signs in as the login window does, opening the local store for the account.</summary>
        public static string SignInThroughServices(string account = null)
        {
            // The system store is initialized before the login that writes into it.
            GlobalInfo.SysDB.InitDB();
            // If an account is passed in, it must have been registered with "pw", because that
            // password is used below.
            account = account ?? Register("pw");
            Assert.True(LoginService.Login(account, "pw", true, true).IsSuccess);
            return account;
        }
    }

    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubFixture> { }

    [Collection("stub")]
    public class LoginTests
    {
        [Fact]
        public void SignInStoresTheUserAndTheLastLogin()
        {
            string account = StubFixture.SignInThroughServices();
            Assert.Equal(account, ALMEVIA.PC.Services.UserService.UserInfoGet().Account);
            // A second SQLiteHelp is initialized before the last-login record is read, and the
            // checks that follow still expect this account's record.
            new ALMEVIA.PC.Utils.SQLiteHelp(-1, "other").InitDB();
            var last = LoginService.GetLastLoginInfo();
            Assert.Equal(account, last.UserAccount);
            // The saved password is stored encrypted and must decrypt back to the one typed in.
            Assert.Equal("pw", ALMEVIA.PC.Utils.AESEncrypt.Decrypt(last.UserPassword));
            Assert.True(LoginService.LoginByAccessToken(last.AccessToken, account).IsSuccess);
            // A sign-in by token must leave the saved password as it was.
            Assert.Equal("pw", ALMEVIA.PC.Utils.AESEncrypt.Decrypt(LoginService.GetLastLoginInfo().UserPassword));
            Assert.True(UserService.Feedback(new ApiModel.User.FeedbackPost { content = "提醒声音太小" }).data.result);
        }

        [Fact]
        public void WrongPasswordAndStaleTokenAreRefused()
        {
            string account = StubFixture.Register("secret1");
            var wrong = LoginService.Login(account, "nope");
            Assert.False(wrong.IsSuccess);
            // Checks the message text as well as the failure flag.
            Assert.Contains("密码错误", wrong.Msg);
            Assert.False(LoginService.Login(account, "").IsSuccess);
            // A stale token is refused with its own code, -2, not just a false result.
            Assert.Equal(-2, LoginService.LoginByAccessToken("stale").Code);
        }
    }
}
