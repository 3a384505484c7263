/*
 * Note tests against the stub server. AddClass and AddNote create items through NoteService with
 * the second argument true and return what the service hands back. Each test signs in with a new
 * account first, so classes and notes don't leak between tests. The tests cover creating,
 * searching, completing and deleting notes; reordering through the NextId chain; server failures
 * that must not change local data; SysDB on a caller's transaction; reminders that have come due;
 * and a full sync into an emptied store.
 */
using ALMEVIA.PC.Models.Common;
using ALMEVIA.PC.Services;
using System;
using System.Data.SQLite;
using System.Linq;
using Xunit;
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class NoteTests
    {
        internal static string AddClass(string name)
        {
            // The ClassId passed in is a client placeholder. The id that callers use is the one
            // returned in Data.
            var r = NoteService.ClassInfoSave(new ClassInfo { ClassId = "Class_ClientId_1", Name = name, BackColor = "#ffffff", Sort = 1 }, true);
            Assert.True(r.IsSuccess, r.Msg);
            return (string)r.Data;
        }

        internal static ContentInfo AddNote(string classId, string content)
        {
            // Every note gets the same client CId here, so callers use the ContentInfo returned in
            // Data for the real CId.
            var r = NoteService.ContentInfoSave(new ContentInfo { ClassId = classId, Content = content, FontColor = GlobalInfo.NoteFontColor, NextId = "-1", Sort = 1, CId = "Content_ClientId_" + classId + "_1" }, true);
            Assert.True(r.IsSuccess, r.Msg);
            return (ContentInfo)r.Data;
        }

        [Fact]
        public void Notes()
        {
            StubFixture.SignInThroughServices();
            string classId = AddClass("工作");
            Assert.Equal("工作", NoteService.ClassInfoGetById(classId).Name);
            var milk = AddNote(classId, "买牛奶");
            var report = AddNote(classId, "写周报");
            // Notes come back in the order they were added.
            Assert.Equal(new[] { "买牛奶", "写周报" }, NoteService.ContentInfoList(classId).Select(c => c.Content));
            Assert.Equal(milk.CId, NoteService.ContentInfoSearch("牛奶").Single().CId);
            Assert.True(NoteService.ContentInfoCompleted(milk.CId, true).IsSuccess);
            // IsCompleted is an int, 1 when done and 0 after the completion is revoked.
            Assert.Equal(1, NoteService.ContentInfoGetByCId(milk.CId).IsCompleted);
            Assert.True(NoteService.ContentInfoCompletedRevoke(milk.CId, true).IsSuccess);
            Assert.Equal(0, NoteService.ContentInfoGetByCId(milk.CId).IsCompleted);
            Assert.True(NoteService.ContentInfoDelete(report.CId, true).IsSuccess);
            Assert.Equal(milk.CId, NoteService.ContentInfoList(classId).Single().CId);
        }

        [Fact]
        public void DraggingANoteAboveAnotherKeepsTheOrderAndTheChain()
        {
            StubFixture.SignInThroughServices();
            string classId = AddClass("工作");
            var a = AddNote(classId, "a");
            var b = AddNote(classId, "b");
            var c = AddNote(classId, "c");
            var moved = NoteService.ContentInfoGetByCId(a.CId);
            // Setting a's NextId to c moves a in front of c. From a, b, c the list becomes b, a,
            // c, and b's NextId must then point at a.
            moved.NextId = c.CId;
            Assert.True(NoteService.ContentInfoSave(moved).IsSuccess);
            Assert.Equal(new[] { "b", "a", "c" }, NoteService.ContentInfoList(classId).Select(n => n.Content));
            Assert.Equal(a.CId, NoteService.ContentInfoGetByCId(b.CId).NextId);
        }

        [Fact]
        public void FailedServerSavesAreReportedAndNotApplied()
        {
            StubFixture.SignInThroughServices();
            string classId = AddClass("工作");
            var milk = AddNote(classId, "买牛奶");
            var remind = new ContentRemindInfo { CId = milk.CId, RemindDateType = ContentRemindInfo.RemindDateTypeSolar, RemindDateTime = DateTime.Now };
            Assert.True(NoteService.ContentInfoRemindSave(remind, true).IsSuccess);
            string token = GlobalInfo.AccessToken;
            // Each server call below fails while the stale token is in use. The real token is put
            // back afterwards so the local read can run.
            GlobalInfo.AccessToken = "stale";
            Assert.False(NoteService.ContentInfoRemindSave(remind, true).IsSuccess);
            Assert.False(NoteService.ContentInfoRemindDelete(milk.CId, true).IsSuccess);
            Assert.False(NoteService.ClassMove(classId, 1, true).IsSuccess);
            Assert.False(NoteService.ClassInfoDelete(classId, true).IsSuccess);
            GlobalInfo.AccessToken = token;
            // The failed delete must leave the class in the local store.
            Assert.Equal("工作", NoteService.ClassInfoGetById(classId).Name);
        }

        [Fact]
        public void StoreKeepsATransactionsConnectionAcrossCommands()
        {
            // The in-memory table exists only on this connection. The count query can only succeed
            // if SysDB runs each command on the transaction's connection instead of its own.
            using var conn = new SQLiteConnection("Data Source=:memory:");
            conn.Open();
            var tran = conn.BeginTransaction();
            GlobalInfo.SysDB.Execute("create table t(a int)", null, tran);
            Assert.Equal(0, GlobalInfo.SysDB.QueryOne<int>("select count(*) from t", null, tran));
            GlobalInfo.SysDB.Execute("insert into t values(1)", null, tran);
            tran.Commit();
        }

        [Fact]
        public void Reminders()
        {
            StubFixture.SignInThroughServices();
            string classId = AddClass("工作");
            var milk = AddNote(classId, "买牛奶");
            // The reminder is set one minute in the past, with the real time equal to it, so it is
            // already due and ContentRemindExpire returns it.
            var remind = new ContentRemindInfo { CId = milk.CId, RemindDateType = ContentRemindInfo.RemindDateTypeSolar, RemindDateTime = DateTime.Now.AddMinutes(-1) };
            remind.RemindRealDateTime = remind.RemindDateTime;
            Assert.True(NoteService.ContentInfoRemindSave(remind, true).IsSuccess);
            Assert.Equal(milk.CId, NoteService.ContentRemindExpire().Single().CId);
            Assert.True(NoteService.ContentInfoRemindDelete(milk.CId, true).IsSuccess);
            Assert.Empty(NoteService.ContentRemindExpire());
        }

        [Fact]
        public void Sync()
        {
            StubFixture.SignInThroughServices();
            string classId = AddClass("工作");
            var milk = AddNote(classId, "买牛奶");
            // Wipes the local data and resets the version to "0", so NoteSyncGet pulls everything
            // back from the server.
            NoteService.NoteLocalDataDeleteAll();
            UserService.UserVersionNumSet("0");
            Assert.Equal(200, NoteService.NoteSyncGet().code);
            Assert.Equal("工作", NoteService.ClassInfoList().Single().Name);
            Assert.Equal("买牛奶", NoteService.ContentInfoList(classId).Single().Content);
        }
    }
}
