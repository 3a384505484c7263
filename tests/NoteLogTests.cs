using ALMEVIA.PC.APIServices;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using UserService = ALMEVIA.PC.APIServices.UserService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class NoteLogTests
    {
        [Fact]
        public void EditsAndCompletionsAreLoggedAndLogDeletionsSync()
        {
            StubFixture.SignIn(StubFixture.Register("pw"), "pw");
            var added = NoteService.SyncPost(new NoteSyncPost { version = "0", contents = new List<NoteSyncContentPost> { new NoteSyncContentPost { actionType = 1, clientId = "n1", content = "买牛奶" } } });
            string cId = added.data.syncContentResult[0].cId;
            var done = new List<NoteSyncContentCompletedPost> { new NoteSyncContentCompletedPost { content = "买两瓶牛奶", completedTime = "2026-12-25 10:00:00" } };
            NoteService.SyncPost(new NoteSyncPost { version = added.data.version, contents = new List<NoteSyncContentPost> { new NoteSyncContentPost { actionType = 2, cId = cId, content = "买两瓶牛奶", completedList = done } } });

            var edit = NoteService.LogTimeAxis().data.datas[0];
            Assert.Equal("买牛奶", edit.difference.oldContent);
            var diff = edit.difference.diffItems.Single();
            Assert.Equal("两瓶", edit.content.Substring(diff.diffStartIndex, diff.diffLength));
            Assert.Equal(0, NoteService.LogTimeAxis(indexId: edit.tId).data.count);

            Assert.Equal(cId, NoteService.LogCompleted().data.datas.Single().cId);
            Assert.Equal(200, NoteService.NoteRevokeCompleted(new NoteRevokeCompletedPost { cId = cId }).code);
            Assert.Equal(0, NoteService.LogCompleted().data.count);

            string version = UserService.VersionNums().data.userVersion;
            NoteService.NoteLogDel(new NoteLogDelPost { delType = 2, indexId = edit.tId });
            Assert.Equal(edit.tId, NoteService.SyncGet(version).data.syncContentLogDelResult.datas.Single().indexId);
            Assert.Equal(1, NoteService.LogTimeAxis().data.count);
        }
    }
}
