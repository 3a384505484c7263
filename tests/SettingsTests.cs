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
        public void ProfileAndSettingsReachOtherTerminalsAndTimedPushNeedsThePassword()
        {
            StubFixture.SignIn(StubFixture.Register("pw"), "pw");
            Assert.True(UserService.UserInfoModify(new UserInfoModifyPost { nick = "小明" }).data.result);
            UserService.SysSetModify(new SysSetModifyPost { windowTop = true });
            var got = NoteService.SyncGet("0");
            Assert.Equal("小明", got.data.syncUserInfoResult.detail.nick);
            Assert.True(got.data.syncUserSetResult.detail.windowTop);
            Assert.False(NoteService.SyncGet(got.data.version).data.syncUserSetResult.isChange);

            Assert.Equal(403, UserService.SysSetTimePushModify(new SysSetModifyPost { timerPushEmail = "a@b.cn", validateType = 1, vCode = "nope" }).code);
            Assert.Equal(200, UserService.SysSetTimePushModify(new SysSetModifyPost { timerPushEmail = "a@b.cn", validateType = 1, vCode = "pw" }).code);
            Assert.Equal("a@b.cn", UserService.SysSet().data.timerPushEmail);
        }

        [Fact]
        public void SnapshotRestoreUndoesTheDaysChanges()
        {
            StubFixture.SignIn(StubFixture.Register("pw"), "pw");
            var added = NoteService.SyncPost(new NoteSyncPost { version = "0", contents = new List<NoteSyncContentPost> { new NoteSyncContentPost { actionType = 1, clientId = "n1", content = "草稿" } } });
            string date = UserDataService.SnapshotList().data.Single().snapshotDate;
            Assert.True(UserDataService.SnapshotRestore(new SnapshotRestorePost { snapshotDate = date }).data.result);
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
            Assert.Equal(new byte[] { 1, 2, 3 }, new HttpClient().GetByteArrayAsync(uploaded.data.filePath).Result);
            Assert.Equal(GlobalInfo.ClientVersion, SysService.TerminalLlist().data.Single(t => t.id == 2).version);
        }
    }
}
