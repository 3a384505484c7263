/*
 * Checks that user settings reach both the local store and the server, and several API-only calls.
 * In this file Services.UserService is the local service and the bare UserService alias is the API
 * client. Profile and skin changes are read back from both. The timed-push change is accepted only
 * with the account password as vCode. Proxy saves keep the latest one. A snapshot restore then
 * shows up in the next sync, and an uploaded avatar can be downloaded.
 */
using ALMEVIA.PC.APIServices;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using static ALMEVIA.PC.APIServices.ApiModel.User;
using static ALMEVIA.PC.APIServices.ApiModel.UserData;
using UserService = ALMEVIA.PC.APIServices.UserService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class SettingsTests
    {
        [Fact]
        public void ProfileSettingsAndProxyAreStoredAndTimedPushNeedsThePassword()
        {
            StubFixture.SignInThroughServices();
            // Each change is read back from the local store and then from the server.
            Assert.True(Services.UserService.UserInfoNickModify("小明", true).IsSuccess);
            Assert.Equal("小明", Services.UserService.UserInfoGet().Nick);
            Assert.Equal("小明", UserService.UserInfo().data.nick);
            Assert.True(Services.UserService.SysSetInfoNewSkinColorModify("#FF5069D5", true).IsSuccess);
            Assert.Equal("#FF5069D5", Services.UserService.SysSetInfoGet().NewSkinColor);
            Assert.Equal("#FF5069D5", UserService.SysSet().data.newSkinColor);

            // "pw" is the password SignInThroughServices registers with, so only the second
            // attempt passes.
            Assert.False(Services.UserService.SysSetInfoTimerPushModify(new SysSetModifyPost { timerPushEmail = "a@b.cn", validateType = 1, vCode = "nope" }).IsSuccess);
            Assert.True(Services.UserService.SysSetInfoTimerPushModify(new SysSetModifyPost { timerPushEmail = "a@b.cn", validateType = 1, vCode = "pw" }).IsSuccess);
            Assert.Equal("a@b.cn", Services.UserService.SysSetInfoGet().TimerPushEmail);

            Services.ConfigService.ProxyInfoSave(new Models.Common.ProxyInfo { ProxyType = 1, Host = "127.0.0.1", Port = "8080" });
            Services.ConfigService.ProxyInfoSave(new Models.Common.ProxyInfo { ProxyType = 2, Host = "127.0.0.1", Port = "1080" });
            // The second save replaces the first, so the port read back is 1080.
            Assert.Equal("1080", Services.ConfigService.ProxyInfoGet().Port);
        }

        [Fact]
        public void SnapshotRestoreUndoesTheDaysChanges()
        {
            // Signs in through the API only. No local store is opened, since this test uses raw
            // API calls.
            StubFixture.SignIn(StubFixture.Register("pw"), "pw");
            var added = NoteService.SyncPost(new NoteSyncPost { version = "0", contents = new List<NoteSyncContentPost> { new NoteSyncContentPost { actionType = 1, clientId = "n1", content = "草稿" } } });
            // A new account has exactly one snapshot after this first change.
            string date = UserDataService.SnapshotList().data.Single().snapshotDate;
            Assert.True(UserDataService.SnapshotRestore(new SnapshotRestorePost { snapshotDate = date }).data.result);
            // Syncing from the version after the add returns the restore's date and a single
            // content change with actionType 3 for the added draft.
            var got = NoteService.SyncGet(added.data.version);
            Assert.Equal(date, got.data.SnapshotRestoreResult.snapshotDate);
            Assert.Equal(3, got.data.syncContentResult.datas.Single().actionType);
        }

        [Fact]
        public void UploadedAvatarIsServedAndTheTerminalListCarriesTheClientVersion()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var uploaded = ToolService.UploadImg(file);
            // The returned filePath is fetched with a plain HttpClient and must give back the same
            // three bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, new HttpClient().GetByteArrayAsync(uploaded.data.filePath).Result);
            Assert.Equal(GlobalInfo.ClientVersion, SysService.TerminalList().data.Single(t => t.id == 2).version);
        }
    }
}
