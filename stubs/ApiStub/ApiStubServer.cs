// Stand-in for the notes API server, which cannot be had: a small HTTP server on this machine that
// keeps its own in-memory store and answers with the client's envelope {code, msg, data}, data
// encrypted by ApiDataEncrypt under the key ServiceApiClient derives (AppSecret for sign-in calls,
// the user's key otherwise). Start: dotnet run --project stubs/ApiStub [http://localhost:5080/]
using ALMEVIA.PC.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ALMEVIA.PC.Stubs
{
    public class ApiStubServer
    {
        class Account
        {
            public int UserId, Version;
            public string Name, Password, UserKey;
            public JObject SysSet = new JObject();
            // Latest state of each class and content by id, with the version that last changed it.
            public Dictionary<string, JObject> Classes = new Dictionary<string, JObject>(), Contents = new Dictionary<string, JObject>();
        }

        // The client's own sign-in URL list: these are keyed by the app secret, all others by the user key.
        static readonly string[] TerminalUrls = { "user/isExist", "user/isExist/oauth", "user/userInfo/noLogin", "user/register", "user/login", "user/login/oauth", "user/safe/pwd/find", "tool/sendVCode", "tool/valideVCode", "tool/upload/img", "sys/notice", "user/refreshAccessToken", "sys/terminal/list", "tool/oauthTempId", "tool/checkOAuthState" };

        readonly string appSecret;
        readonly HttpListener listener = new HttpListener();
        readonly List<Account> accounts = new List<Account>();
        class Team { public int TeamId, CreateUserId; public string Name, ShortName, Describe, CreateTime; public List<Account> Users = new List<Account>(), Requests = new List<Account>(); }

        readonly List<Team> teams = new List<Team>();
        readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();

        public ApiStubServer(string prefix, string appSecret = "YOUR_APP_SECRET")
        {
            this.appSecret = appSecret;
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
            new ApiStubServer(prefix, Environment.GetEnvironmentVariable("ALMEVIA_APP_SECRET") ?? "YOUR_APP_SECRET").Start();
            Console.WriteLine("notes API stub on " + prefix + "; set ALMEVIA_API_HOST=" + prefix + " for the client. Enter stops it.");
            Console.ReadLine();
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop() => listener.Close();

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
            catch (Exception) { return; }
            string url = ctx.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string reply;
            lock (accounts) reply = Handle(url, ctx.Request.QueryString, body, ctx.Request.Headers["accessToken"]);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>ServiceApiClient.SecretKey: the first and last two characters swap, then unsalted MD5.</summary>
        static string SecretKey(string value)
            => HashEncrypt.JYQMD5(value.Substring(value.Length - 2) + value.Substring(2, value.Length - 4) + value.Substring(0, 2), false);

        static string Envelope(int code, string msg, string data = null) => JsonConvert.SerializeObject(new { code, msg, data });

        string Handle(string url, System.Collections.Specialized.NameValueCollection query, string body, string token)
        {
            bool terminal = TerminalUrls.Contains(url);
            tokens.TryGetValue(token ?? "", out Account user);
            if (!terminal && user == null)
                return Envelope(411, "登录已失效，请重新登录");
            string key = SecretKey(terminal ? appSecret : user.UserKey);
            JObject post = new JObject();
            if (!string.IsNullOrEmpty(body))
            {
                if (!ApiDataEncrypt.IsEncrypt(body, key))
                    return Envelope(416, "无法解密请求数据");
                post = JsonConvert.DeserializeObject<JObject>(ApiDataEncrypt.Decrypt(body, key)) ?? new JObject();
            }
            foreach (string k in query.AllKeys.Where(k => k != null))
                post[k] = query[k];
            object data;
            try { data = Dispatch(url, post, ref user); }
            catch (StubError e) { return Envelope(e.Code, e.Message); }
            // The client reads user/versionNums without decrypting it.
            if (url == "user/versionNums")
                return JsonConvert.SerializeObject(new { code = 200, msg = "操作成功", data });
            return Envelope(200, "操作成功", data == null ? null : ApiDataEncrypt.Encrypt(JsonConvert.SerializeObject(data), key));
        }

        class StubError : Exception { public int Code; public StubError(int code, string msg) : base(msg) { Code = code; } }

        string NewToken(Account user)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return token;
        }

        object LoginResult(Account user) => new { accessToken = NewToken(user), userKey = user.UserKey, userId = user.UserId };

        object Dispatch(string url, JObject post, ref Account user)
        {
            switch (url)
            {
                case "user/register":
                    string name = (string)post["account"], password = (string)post["passWord"];
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
                        throw new StubError(400, "账号和密码不能为空");
                    if (accounts.Any(a => a.Name == name))
                        throw new StubError(409, "账号已存在");
                    user = new Account { UserId = accounts.Count + 1, Name = name, Password = password, UserKey = Guid.NewGuid().ToString("N") };
                    accounts.Add(user);
                    return LoginResult(user);
                case "user/login":
                    var found = accounts.FirstOrDefault(a => a.Name == (string)post["account"]);
                    if (found == null || found.Password != (string)post["passWord"])
                        throw new StubError(401, "账号或密码错误");
                    return LoginResult(found);
                case "user/refreshAccessToken":
                    if (user == null)
                        throw new StubError(411, "登录已失效，请重新登录");
                    return LoginResult(user);
                case "user/userInfo":
                    return new { userId = user.UserId, account = user.Name, nick = user.Name, avatar = "", version = "0" };
                case "user/sysSet":
                    return user.SysSet;
                case "user/sysSet/modify":
                    user.SysSet.Merge(post);
                    return new { result = true };
                case "note/class/list":
                    return user.Classes.Values.Where(c => (int)c["actionType"] != 3)
                        .Select(c => new { classId = (string)c["classId"], name = (string)c["detail"]["name"], backColor = (string)c["detail"]["backColor"], sort = (int?)c["detail"]["sort"] ?? 0 });
                case "note/sync":
                    return post["classes"] == null && post["contents"] == null ? SyncGet(user, (int?)post["version"] ?? 0) : SyncPost(user, post);
                case "user/versionNums":
                    Account self = user;
                    return new { userVersion = user.Version.ToString(), teamVersions = teams.Where(t => t.Users.Contains(self)).Select(t => new { teamId = t.TeamId, teamVersion = "0", userOnLineCount = t.Users.Count(u => tokens.ContainsValue(u)) }) };
                case "user/feedback":
                    Console.WriteLine($"feedback from {user.Name} ({post["email"]} {post["mobile"]}): {post["content"]}");
                    return new { result = true };
                // Teams are made on the web in the real service; team/create and team/join stand in for that.
                case "team/create":
                    var created = new Team { TeamId = teams.Count + 1, CreateUserId = user.UserId, Name = (string)post["name"], ShortName = (string)post["shortName"], Describe = (string)post["describe"], CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                    created.Users.Add(user);
                    teams.Add(created);
                    return new { teamId = created.TeamId };
                case "team/join":
                    FindTeam(post, null).Requests.Add(user);
                    return new { result = true };
                case "team/myTeams":
                    Account me = user;
                    var mine = teams.Where(t => t.Users.Contains(me)).Select(t => new { teamId = t.TeamId, shortName = t.ShortName, name = t.Name, version = "0", createUserId = t.CreateUserId, logo = "" }).ToList();
                    return new { count = mine.Count, datas = mine };
                case "team/detailInfo":
                    var team = FindTeam(post, user);
                    return new { teamId = team.TeamId, shortName = team.ShortName, name = team.Name, describe = team.Describe, userCount = team.Users.Count, createTime = team.CreateTime, createUserId = team.CreateUserId,
                        createUserName = team.Users.First(u => u.UserId == team.CreateUserId).Name, myRoleType = team.CreateUserId == user.UserId ? 1 : 3, version = "0" };
                case "team/teamUsers":
                    var members = FindTeam(post, user).Users.Where(u => post["userId"] == null || post["userId"].Type == JTokenType.Null || u.UserId == (int)post["userId"])
                        .Select(u => new { teamId = (int)post["teamId"], userId = u.UserId, userNick = u.Name, userRealName = u.Name, userAvatar = "" }).ToList();
                    return new { count = members.Count, datas = members };
                case "team/userJoinRequest":
                    var requests = FindTeam(post, user).Requests.Select(u => new { teamId = (int)post["teamId"], userId = u.UserId, userNick = u.Name, userRealName = u.Name, userAvatar = "", requestTime = "" }).ToList();
                    return new { count = requests.Count, datas = requests };
                default:
                    throw new StubError(404, "接口不存在: " + url);
            }
        }

        /// <summary>The posted team; with a user given, only a team that user belongs to.</summary>
        Team FindTeam(JObject post, Account member)
            => teams.FirstOrDefault(t => t.TeamId == ((int?)post["teamId"] ?? 0) && (member == null || t.Users.Contains(member))) ?? throw new StubError(404, "团队不存在");

        /// <summary>Stores the posted classes and contents under a new version; a new item (no id) gets one.</summary>
        static object SyncPost(Account user, JObject post)
        {
            user.Version++;
            var classIds = new Dictionary<string, string>();
            var classResults = new List<object>();
            foreach (JObject c in (post["classes"] as JArray ?? new JArray()))
            {
                string id = string.IsNullOrEmpty((string)c["classId"]) ? Guid.NewGuid().ToString("N") : (string)c["classId"];
                classIds[(string)c["clientId"] ?? id] = id;
                user.Classes[id] = Change(user, id, "classId", (int)c["actionType"], new JObject { ["name"] = c["name"], ["backColor"] = c["backColor"], ["sort"] = (int?)c["sort"] ?? 0 });
                classResults.Add(new { classId = id, clientId = (string)c["clientId"], isSave = true, msg = "" });
            }
            var contentResults = new List<object>();
            foreach (JObject c in (post["contents"] as JArray ?? new JArray()))
            {
                string id = string.IsNullOrEmpty((string)c["cId"]) ? Guid.NewGuid().ToString("N") : (string)c["cId"];
                string classId = string.IsNullOrEmpty((string)c["classId"]) && classIds.TryGetValue((string)c["clientClassId"] ?? "", out string mapped) ? mapped : (string)c["classId"];
                var detail = new JObject { ["classId"] = classId, ["content"] = c["content"], ["nextId"] = c["nextId"], ["lineFeed"] = (int?)c["lineFeed"] ?? 0, ["fontColor"] = c["fontColor"],
                    ["isRemind"] = c["remindSetting"] != null && c["remindSetting"].HasValues, ["remindSetting"] = c["remindSetting"], ["isCompleted"] = (c["completedList"] as JArray)?.Count > 0 ? 1 : 0 };
                user.Contents[id] = Change(user, id, "cId", (int)c["actionType"], detail);
                contentResults.Add(new { cId = id, clientId = (string)c["clientId"], classId, isSave = true, msg = "" });
            }
            return new { version = user.Version.ToString(), result = true, syncClassResult = classResults, syncContentResult = contentResults };
        }

        static JObject Change(Account user, string id, string idName, int actionType, JObject detail)
            => new JObject { [idName] = id, ["actionType"] = actionType, ["terminalId"] = 1, ["version"] = user.Version, ["versionChangeTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["detail"] = detail };

        /// <summary>Returns every class and content changed after the client's version.</summary>
        static object SyncGet(Account user, int version)
        {
            var classes = user.Classes.Values.Where(c => (int)c["version"] > version).ToList();
            var contents = user.Contents.Values.Where(c => (int)c["version"] > version).ToList();
            return new
            {
                version = user.Version.ToString(),
                syncClassResult = new { count = classes.Count, datas = classes },
                syncContentResult = new { count = contents.Count, datas = contents },
            };
        }
    }
}
