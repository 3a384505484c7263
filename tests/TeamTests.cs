/*
 * Team tests on the stub server. The first test builds a team with a pending join request, then
 * signs in through the services. It waits for the Team_TeamListReload message before reading the
 * local team cache; DispatcherHelper runs UI work at once in tests, so the message can come from a
 * background thread. The second test runs one team note through add, occupy, edit and complete,
 * then checks the log, the sync and the search results. Both tests use the API helpers with "pw"
 * as the password.
 */
using ALMEVIA.PC.APIServices;
using GalaSoft.MvvmLight.Messaging;
using System.Linq;
using System.Threading;
using Xunit;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ApiModel = ALMEVIA.PC.APIServices.ApiModel;
using UserService = ALMEVIA.PC.APIServices.UserService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class TeamTests
    {
        static void SignIn(string account) => StubFixture.SignIn(account, "pw");

        [Fact]
        public void SignInCachesTheUsersTeamsWithTheirMembersAndJoinRequests()
        {
            // Both accounts use "pw" because the SignIn helper always signs in with it.
            string owner = StubFixture.Register("pw"), other = StubFixture.Register("pw");
            SignIn(owner);
            int teamId = ServiceApiClient.ApiPost<DetailInfoPost>("team/create", new { name = "研发部", shortName = "研发" }).data.teamId;
            SignIn(other);
            Assert.Equal(200, ServiceApiClient.ApiPost<ApiModel.ApiBoolResult>("team/join", new DetailInfoPost { teamId = teamId }).code);
            // Joining only files a request. The team's detail is still 404 for this user, and the
            // request is listed for the owner below.
            Assert.Equal(404, TeamService.DetailInfo(teamId).code);

            var loaded = new ManualResetEventSlim();
            // The listener is registered before sign-in so the reload message can't be missed. The
            // wait then makes the cache reads come after the load.
            Messenger.Default.Register<string>(loaded, Utils.VMMessageToken.Team_TeamListReload, m => loaded.Set());
            StubFixture.SignInThroughServices(owner);
            Assert.True(loaded.Wait(10000));
            Assert.Equal("研发部", Services.TeamService.TeamDetailInfoList().Single(t => t.TeamId == teamId).Name);
            // The owner is the first member, with a nick equal to its account name.
            Assert.Equal(owner, Services.TeamService.TeamUsersGet(teamId)[0].userNick);
            Assert.Equal(other, TeamService.UserJoinRequest(new UserJoinRequestPost { teamId = teamId }).data.datas[0].userNick);
            int newTeamId = ServiceApiClient.ApiPost<DetailInfoPost>("team/create", new { name = "设计部", shortName = "设计" }).data.teamId;
            // A team created after the cache was loaded is still found when TeamDetailInfoGetById
            // is called with true.
            Assert.Equal("设计部", Services.TeamService.TeamDetailInfoGetById(newTeamId, true).Name);
        }

        [Fact]
        public void TeamNoteIsSavedHeldCompletedAndLogged()
        {
            SignIn(StubFixture.Register("pw"));
            int teamId = ServiceApiClient.ApiPost<DetailInfoPost>("team/create", new { name = "市场部", shortName = "市场" }).data.teamId;
            var added = TeamService.NoteSave(new NoteSavePost { teamId = teamId, note = new NoteSavePostInfo { actionType = 1, cId = "Content_ClientId_1", content = "周报" } });
            // actionType 1 adds a note. The result maps the client cId back to the server's cId,
            // which is used from here on.
            Assert.Equal("Content_ClientId_1", added.data.notesResult.clientId);
            Assert.Equal(teamId, added.data.notesResult.detail.TeamId);
            string cId = added.data.notesResult.cId;
            Assert.Equal(200, TeamService.TeamNoteOccupySave(new NoteOccupySavePost { teamId = teamId, contentId = cId, saveType = 1 }).code);
            // saveType 1 marks the note as held by the current user.
            Assert.Equal(GlobalInfo.UserId, TeamService.NoteList(new NoteListPost { teamId = teamId }).data.datas.Single().occupyUserId);
            // actionType 2 edits the note. This is the entry whose old content is checked in the
            // log.
            TeamService.NoteSave(new NoteSavePost { teamId = teamId, note = new NoteSavePostInfo { actionType = 2, cId = cId, content = "周报和月报" } });

            var completed = TeamService.TeamNoteCompleteSave(new NoteCompletePost { teamId = teamId, contentId = cId });
            Assert.Equal(1, completed.data.isCompleted);
            Assert.Equal(cId, TeamService.NoteCompleted(new NoteCompletedPost { teamId = teamId }).data.datas.Single().cId);
            var log = TeamService.NoteLog(new NoteLogPost { teamId = teamId, sortType = 1 }).data.datas;
            // With sortType 1 the newest entry comes first: completion (4), edit (2), add (1). So
            // log[1] is the edit.
            Assert.Equal(new[] { 4, 2, 1 }, log.Select(l => l.actionType));
            Assert.Equal("周报", log[1].logObj.oldContent);
            var sync = TeamService.TeamSync(new TeamSyncPost { teamId = teamId, version = added.data.version });
            // A sync from the version after the add must reach the version returned by the
            // completion.
            Assert.Equal(completed.data.versonNum, sync.data.version);
            Assert.Equal(1, sync.data.syncNoteResult.datas.Single().detail.status);
            Assert.Equal(1, TeamService.TeamSearchNotes(new SearchNotesPost { teamId = teamId, keyWords = "月报" }).data[0].noteType);
        }
    }
}
