using ALMEVIA.PC.APIServices;
using Xunit;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ApiModel = ALMEVIA.PC.APIServices.ApiModel;
using UserService = ALMEVIA.PC.APIServices.UserService;

namespace ALMEVIA.PC.Tests
{
    [Collection("stub")]
    public class TeamTests
    {
        static void SignIn(string account)
        {
            var login = UserService.Login(new ApiModel.User.LoginPost { account = account, passWord = "pw" });
            GlobalInfo.UserKey = login.data.userKey;
            GlobalInfo.AccessToken = login.data.accessToken;
        }

        [Fact]
        public void CreatedTeamListsItsMembersAndJoinRequests()
        {
            string owner = StubFixture.Register("pw"), other = StubFixture.Register("pw");
            SignIn(owner);
            int teamId = ServiceApiClient.ApiPost<DetailInfoPost>("team/create", new { name = "研发部", shortName = "研发" }).data.teamId;
            SignIn(other);
            Assert.Equal(200, ServiceApiClient.ApiPost<ApiModel.ApiBoolResult>("team/join", new DetailInfoPost { teamId = teamId }).code);
            Assert.Equal(404, TeamService.DetailInfo(teamId).code);
            SignIn(owner);
            Assert.Contains(TeamService.MyTeams().data.datas, t => t.teamId == teamId && t.shortName == "研发");
            Assert.Equal("研发部", TeamService.DetailInfo(teamId).data.name);
            Assert.Equal(owner, TeamService.TeamUsers(new TeamUsersPost { teamId = teamId }).data.datas[0].userNick);
            Assert.Equal(other, TeamService.UserJoinRequest(new UserJoinRequestPost { teamId = teamId }).data.datas[0].userNick);
        }
    }
}
