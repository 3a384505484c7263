using ALMEVIA.PC.APIServices;
using System.Collections.Generic;
using Xunit;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using UserService = ALMEVIA.PC.APIServices.UserService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class NoteSyncTests
    {
        [Fact]
        public void SavedNoteSyncsBackWithItsNewClass()
        {
            StubFixture.SignIn(StubFixture.Register("pw"), "pw");
            var saved = NoteService.SyncPost(new NoteSyncPost
            {
                version = "0",
                classes = new List<NoteSyncClassPost> { new NoteSyncClassPost { actionType = 1, clientId = "c1", name = "工作", backColor = "#ffffff" } },
                contents = new List<NoteSyncContentPost> { new NoteSyncContentPost { actionType = 1, clientId = "n1", clientClassId = "c1", content = "买牛奶" } },
            });
            Assert.Equal(200, saved.code);
            string classId = saved.data.syncClassResult[0].classId;
            Assert.Equal(classId, saved.data.syncContentResult[0].classId);

            var got = NoteService.SyncGet("0");
            Assert.Equal(saved.data.version, got.data.version);
            Assert.Equal("买牛奶", got.data.syncContentResult.datas[0].detail.content);
            Assert.Equal("工作", NoteService.ClassList().data.Find(c => c.classId == classId).name);
            Assert.Equal(0, NoteService.SyncGet(got.data.version).data.syncContentResult.count);
            Assert.Equal(got.data.version, UserService.VersionNums().data.userVersion);
        }
    }
}
