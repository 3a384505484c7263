/*
 * Checks that a note edit and a completion show up in the local logs, that the edit log holds the
 * old text and the changed range, and that deleting a log entry also removes it on the server. The
 * local logs are filled only by pulling from the API and saving each entry.
 */
using ALMEVIA.PC.Services;
using System.Linq;
using Xunit;
using NoteApi = ALMEVIA.PC.APIServices.NoteService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class NoteLogTests
    {
        [Fact]
        public void EditsAndCompletionsAreLoggedAndLogDeletionsReachTheServer()
        {
            StubFixture.SignInThroughServices();
            string classId = NoteTests.AddClass("工作");
            var milk = NoteTests.AddNote(classId, "买牛奶");
            milk.Content = "买两瓶牛奶";
            Assert.True(NoteService.ContentInfoSave(milk, true).IsSuccess);
            Assert.True(NoteService.ContentInfoCompleted(milk.CId, true).IsSuccess);
            // Fetches entries after the last id stored locally and saves each one. The same is
            // done for the time-axis log on the next line.
            foreach (var info in NoteApi.LogCompleted(0, "", NoteService.LogCompletedLastId(), 1, 100).data.datas) NoteService.LogCompletedInfoSaveByApiData(info);
            foreach (var info in NoteApi.LogTimeAxis(0, "", 0, NoteService.LogTimeAxisLastId()).data.datas) NoteService.LogTimeAxisInfoSaveByApiData(info);
            Assert.Equal(milk.CId, NoteService.LogCompletedInfoGet(classId, key: "两瓶").Datas.Single().CId);

            var edit = NoteService.LogTimeAxisInfoGet(key: "两瓶").Datas.First();
            Assert.Equal("买牛奶", edit.DifferenceObj.OldContent);
            var diff = edit.DifferenceObj.DiffItems.Single();
            // The diff indexes into the new content. In "买两瓶牛奶" it starts at 1 with length 2,
            // which gives "两瓶".
            Assert.Equal("两瓶", edit.Content.Substring(diff.diffStartIndex, diff.diffLength));

            Assert.True(NoteService.LogTimeAxisInfoDeleteByTId(edit.TId, true).IsSuccess);
            Assert.DoesNotContain(NoteService.LogTimeAxisInfoGet(key: "两瓶").Datas, l => l.TId == edit.TId);
            // Checks the server's own list as well as the local one.
            Assert.DoesNotContain(NoteApi.LogTimeAxis().data.datas, l => l.tId == edit.TId);
        }
    }
}
