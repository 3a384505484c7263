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
            public int UserId, Version, InfoVersion, SetVersion, RestoreVersion;
            public string Name, Password, UserKey, RestoredDate = "";
            public JObject Info = new JObject();
            // A new account's settings, picked from the choices the client's settings page offers.
            public JObject SysSet = new JObject { ["remindTypes"] = "1,2", ["remindSoundName"] = "标准铃声1", ["remindSoundKeepSecond"] = 5, ["remindSoundVolume"] = 50, ["contentFontSize"] = 14, ["importantRemindInterval"] = 5 };
            // Time axis and completion logs, and the log deletions that later syncs hand to the other terminals.
            public List<JObject> TimeAxis = new List<JObject>(), Completed = new List<JObject>(), LogDels = new List<JObject>();
            // Classes and contents as they stood before the first sync of each day, by date.
            public Dictionary<string, string> Snapshots = new Dictionary<string, string>();
            public Dictionary<int, string> OpenIds = new Dictionary<int, string>();
            // Latest state of each class and content by id, with the version that last changed it.
            public Dictionary<string, JObject> Classes = new Dictionary<string, JObject>(), Contents = new Dictionary<string, JObject>();
        }

        // The client's own sign-in URL list: these are keyed by the app secret, all others by the user key.
        static readonly string[] TerminalUrls = { "user/isExist", "user/isExist/oauth", "user/userInfo/noLogin", "user/register", "user/login", "user/login/oauth", "user/safe/pwd/find", "tool/sendVCode", "tool/valideVCode", "tool/upload/img", "sys/notice", "user/refreshAccessToken", "sys/terminal/list", "tool/oauthTempId", "tool/checkOAuthState" };

        readonly string appSecret;
        readonly HttpListener listener = new HttpListener();
        readonly List<Account> accounts = new List<Account>();
        class Team
        {
            public int TeamId, CreateUserId, Version, InfoVersion;
            public string Name, ShortName, Describe, CreateTime;
            public List<Account> Users = new List<Account>(), Requests = new List<Account>();
            // Each member's name and job in the team, by user id.
            public Dictionary<int, JObject> Members = new Dictionary<int, JObject>();
            // Notes in display order as change records {cId, actionType, version, versionChangeTime, detail}; member changes alike.
            public List<JObject> Notes = new List<JObject>(), UserChanges = new List<JObject>(), Logs = new List<JObject>(), Completed = new List<JObject>();
        }

        readonly List<Team> teams = new List<Team>();
        readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        // Verify codes by the mobile or mail they were sent to, and third-party sign-in requests by temp id.
        readonly Dictionary<string, string> vCodes = new Dictionary<string, string>(), oauthStates = new Dictionary<string, string>();
        readonly string uploadDir = Path.Combine(Path.GetTempPath(), "almevia-stub-uploads");
        readonly string prefix;
        int logId;
        string clientVersion = "";
        /// <summary>The flash message sys/notice hands out; empty for none.</summary>
        public string Notice = "";

        public ApiStubServer(string prefix, string appSecret = "YOUR_APP_SECRET")
        {
            this.appSecret = appSecret;
            this.prefix = prefix;
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
            new ApiStubServer(prefix, Environment.GetEnvironmentVariable("ALMEVIA_APP_SECRET") ?? "YOUR_APP_SECRET") { Notice = args.Length > 1 ? args[1] : "" }.Start();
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
            clientVersion = ctx.Request.Headers["clientVersion"] ?? clientVersion;
            byte[] bytes;
            if (url.StartsWith("uploads/") && File.Exists(Path.Combine(uploadDir, Path.GetFileName(url))))
                bytes = File.ReadAllBytes(Path.Combine(uploadDir, Path.GetFileName(url)));
            else if (url == "tool/upload/img")
                bytes = Encoding.UTF8.GetBytes(Upload(ctx.Request));
            else
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply;
                lock (accounts) reply = Handle(url, ctx.Request.QueryString, body, ctx.Request.Headers["accessToken"]);
                bytes = Encoding.UTF8.GetBytes(reply);
            }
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
            try { data = Dispatch(url, post, user); }
            catch (StubError e) { return Envelope(e.Code, e.Message); }
            // The client reads user/versionNums without decrypting it.
            if (url == "user/versionNums")
                return JsonConvert.SerializeObject(new { code = 200, msg = "操作成功", data });
            return Envelope(200, "操作成功", data == null ? null : ApiDataEncrypt.Encrypt(data as string ?? JsonConvert.SerializeObject(data), key));
        }

        class StubError : Exception { public int Code; public StubError(int code, string msg) : base(msg) { Code = code; } }

        string NewToken(Account user)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return token;
        }

        object LoginResult(Account user) => new { accessToken = NewToken(user), userKey = user.UserKey, userId = user.UserId };

        object Dispatch(string url, JObject post, Account user)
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
                    // The mobile that verify codes for this account go to; the sign-up form lives on the web.
                    user.Info = new JObject { ["userId"] = user.UserId, ["account"] = name, ["nick"] = name, ["avatar"] = "", ["mobile"] = (string)post["mobile"] ?? "", ["email"] = "" };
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
                    return new JObject(user.Info) { ["version"] = user.Version.ToString() };
                case "user/sysSet":
                    return user.SysSet;
                case "note/class/list":
                    return user.Classes.Values.Where(c => (int)c["actionType"] != 3)
                        .Select(c => new { classId = (string)c["classId"], name = (string)c["detail"]["name"], backColor = (string)c["detail"]["backColor"], sort = (int?)c["detail"]["sort"] ?? 0 });
                case "note/sync":
                    return post["classes"] == null && post["contents"] == null ? SyncGet(user, (int?)post["version"] ?? 0) : SyncPost(user, post);
                case "user/versionNums":
                    return new { userVersion = user.Version.ToString(), teamVersions = teams.Where(t => t.Users.Contains(user)).Select(t => new { teamId = t.TeamId, teamVersion = t.Version.ToString(), userOnLineCount = t.Users.Count(u => tokens.ContainsValue(u)) }) };
                case "user/feedback":
                    Console.WriteLine($"feedback from {user.Name} ({post["email"]} {post["mobile"]}): {post["content"]}");
                    return new { result = true };
                // Teams are made on the web in the real service; team/create and team/join stand in for that.
                case "team/create":
                    var created = new Team { TeamId = teams.Count + 1, CreateUserId = user.UserId, Name = (string)post["name"], ShortName = (string)post["shortName"], Describe = (string)post["describe"], CreateTime = Now() };
                    created.Users.Add(user);
                    created.Members[user.UserId] = new JObject { ["userRealName"] = user.Name, ["userJob"] = "", ["isShowClass"] = 0 };
                    MemberChange(created, user.UserId, 1);
                    teams.Add(created);
                    return new { teamId = created.TeamId };
                case "team/join":
                    FindTeam(post, null).Requests.Add(user);
                    return new { result = true };
                case "team/myTeams":
                    var mine = teams.Where(t => t.Users.Contains(user)).Select(t => new { teamId = t.TeamId, shortName = t.ShortName, name = t.Name, version = t.Version.ToString(), createUserId = t.CreateUserId, logo = "" }).ToList();
                    return new { count = mine.Count, datas = mine };
                case "team/detailInfo":
                    return DetailInfo(FindTeam(post, user), user);
                case "team/teamUsers":
                    var usersTeam = FindTeam(post, user);
                    return Page(usersTeam.Users.Where(u => post["userId"] == null || post["userId"].Type == JTokenType.Null || u.UserId == (int)post["userId"]).Select(u => TeamUser(usersTeam, u)), post);
                case "team/userJoinRequest":
                    return Page(FindTeam(post, user).Requests.Select(u => new { teamId = (int)post["teamId"], userId = u.UserId, userNick = u.Name, userRealName = u.Name, userAvatar = "", requestTime = "" }), post);
                case "user/login/oauth":
                    return LoginResult(accounts.FirstOrDefault(a => a.OpenIds.TryGetValue((int?)post["type"] ?? 0, out string openId) && openId == (string)post["openId"]) ?? throw new StubError(401, "该第三方账号未绑定"));
                case "user/userInfo/modify":
                    if ((string)post["lockScreenPassword"] == "defaultValue")
                        post.Remove("lockScreenPassword");
                    Assign(user.Info, post);
                    user.InfoVersion = ++user.Version;
                    return new { result = true, version = user.Version.ToString() };
                case "user/sysSet/timePush/modify":
                    Validate(user, post);
                    goto case "user/sysSet/modify";
                case "user/sysSet/modify":
                    Assign(user.SysSet, post, "validateType", "vCode");
                    user.SetVersion = ++user.Version;
                    return new { result = true, version = user.Version.ToString() };
                case "user/onlineTimePost":
                    user.Info["onlineTime"] = post;
                    return null;
                case "user/safe/oauth/bind":
                case "user/safe/oauth/clearBind":
                    int bindType = (int?)post["bindType"] ?? (int)post["clearBindType"];
                    if (post["openId"] != null)
                        user.OpenIds[bindType] = (string)post["openId"];
                    else
                        user.OpenIds.Remove(bindType);
                    user.Info[bindType == 1 ? "isOAuthQQ" : "isOAuthWeChat"] = post["openId"] != null;
                    user.InfoVersion = ++user.Version;
                    return new { result = true };
                case "user/data/snapshot/list":
                    return user.Snapshots.Keys.OrderByDescending(d => d).Select(d => new { snapshotDate = d });
                case "user/data/snapshot/restore":
                    if (!user.Snapshots.TryGetValue((string)post["snapshotDate"] ?? "", out string snapshot))
                        throw new StubError(404, "快照不存在");
                    Restore(user, JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, JObject>>>(snapshot));
                    user.RestoredDate = (string)post["snapshotDate"];
                    user.RestoreVersion = user.Version;
                    return new { result = true, version = user.Version.ToString() };
                case "user/data/push/content":
                    Validate(user, post);
                    var classIds = ((string)post["classIds"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var pushed = user.Contents.Values.Where(c => (int)c["actionType"] != 3 && (classIds.Length == 0 || classIds.Contains("-1") || classIds.Contains((string)c["detail"]["classId"]))).Select(c => (string)c["detail"]["content"]);
                    Console.WriteLine($"push to {post["address"]}:{Environment.NewLine}{string.Join(Environment.NewLine, pushed)}");
                    return new { result = true };
                case "sys/notice":
                    return new { notice = Notice, noticeUrl = "" };
                case "sys/terminal/list":
                    return new[] { new { id = 2, name = "PC", version = clientVersion, linkUrl = "", versionChangeRemarks = "" } };
                case "tool/sendVCode":
                    string code = new Random().Next(100000, 1000000).ToString();
                    vCodes[(string)post["account"] ?? ""] = code;
                    Console.WriteLine($"verify code for {post["account"]}: {code}");
                    return new { result = true };
                case "tool/oauthTempId":
                    string tempId = Guid.NewGuid().ToString("N");
                    oauthStates[tempId] = null;
                    return tempId;
                case "tool/checkOAuthState":
                    // No third-party sign-in service stands behind the stub, so no temp id is ever authorised.
                    throw new StubError(oauthStates.ContainsKey((string)post["clientId"] ?? "") ? 403 : 404, "第三方授权未完成");
                case "note/class/clear":
                    user.Version++;
                    foreach (var c in user.Contents.Values.Where(c => (string)c["detail"]["classId"] == (string)post["classId"] && (int)c["actionType"] != 3).ToList())
                        user.Contents[(string)c["cId"]] = Change(user, (string)c["cId"], "cId", 3, (JObject)c["detail"]);
                    return new { result = true };
                case "note/log/timeAxis":
                    return LogPage(user.TimeAxis.Where(l => InClasses(l, post) && ((int?)post["actionType"] ?? 0) is int a && (a == 0 || (int)l["actionType"] == a)), post);
                case "note/log/completed":
                    return LogPage(user.Completed.Where(l => InClasses(l, post)), post);
                case "note/revokeCompleted":
                    foreach (var log in user.Completed.Where(l => (string)l["cId"] == (string)post["cId"]).ToList())
                        DeleteLog(user, 1, (string)log["tId"]);
                    if (user.Contents.TryGetValue((string)post["cId"] ?? "", out JObject revoked))
                    {
                        revoked["detail"]["isCompleted"] = 0;
                        user.Contents[(string)revoked["cId"]] = Change(user, (string)revoked["cId"], "cId", 2, (JObject)revoked["detail"]);
                    }
                    return null;
                case "note/logDel":
                    DeleteLog(user, (int)post["delType"], (string)post["indexId"]);
                    return null;
                case "team/modifyUserInfo":
                    var ownTeam = FindTeam(post, user);
                    if ((int)post["userId"] != user.UserId && ownTeam.CreateUserId != user.UserId)
                        throw new StubError(403, "抱歉！你没有此操作权限！");
                    var member = ownTeam.Members[(int)post["userId"]];
                    foreach (string field in new[] { "userRealName", "userJob", "isShowClass" }.Where(f => post[f] != null && post[f].Type != JTokenType.Null))
                        member[field] = post[field];
                    MemberChange(ownTeam, (int)post["userId"], 3);
                    return new { version = ownTeam.Version.ToString() };
                case "team/teamSync":
                    var synced = FindTeam(post, user);
                    int since = ExtVersion(post["version"]);
                    var userChanges = synced.UserChanges.Where(c => (int)c["version"] > since).Select(c => new JObject(c) { ["detail"] = JObject.FromObject(TeamUser(synced, accounts.First(a => a.UserId == (int)c["userId"]))) }).ToList();
                    var noteChanges = synced.Notes.Where(n => (int)n["version"] > since).Select(n => NoteRecord(synced, n)).ToList();
                    return new { version = synced.Version.ToString(), syncUserResult = new { count = userChanges.Count, datas = userChanges },
                        syncInfoResult = new { isChange = synced.InfoVersion > since, detail = DetailInfo(synced, user) }, syncNoteResult = new { count = noteChanges.Count, datas = noteChanges } };
                case "team/noteList":
                    var listed = FindTeam(post, user);
                    return Page(listed.Notes.Where(n => (int)n["actionType"] != 3 && (post["cId"] == null || post["cId"].Type == JTokenType.Null || (string)n["cId"] == (string)post["cId"])).Select(n => NoteRecord(listed, n)["detail"]), post);
                case "team/noteSave":
                    return NoteSave(FindTeam(post, user), user, (JObject)post["note"]);
                case "team/remindDelay":
                    var delayTeam = FindTeam(post, user);
                    var delayed = FindNote(delayTeam, (string)post["cId"]);
                    if (delayed["detail"]["remindSetting"] is JObject remind)
                        remind["remindDelayTime"] = remind["remindRealDateTime"] = post["delayTime"];
                    NoteChange(delayTeam, delayed, 2);
                    return new { teamId = delayTeam.TeamId, version = delayTeam.Version.ToString(), notesResult = new { cId = (string)delayed["cId"], isSave = true, msg = "", updateTime = (string)delayed["versionChangeTime"], isChange = true, detail = NoteRecord(delayTeam, delayed)["detail"] } };
                case "team/noteOccupySave":
                    var occupyTeam = FindTeam(post, user);
                    var occupied = FindNote(occupyTeam, (string)post["contentId"]);
                    int holder = (int?)occupied["detail"]["occupyUserId"] ?? 0;
                    if (holder != 0 && holder != user.UserId)
                        throw new StubError(409, "该内容正在被" + occupyTeam.Members[holder]["userRealName"] + "编辑");
                    occupied["detail"]["occupyUserId"] = (int?)post["saveType"] == 1 ? user.UserId : 0;
                    NoteChange(occupyTeam, occupied, 2);
                    return new { version = occupyTeam.Version.ToString() };
                case "team/noteRead":
                    var readTeam = FindTeam(post, user);
                    foreach (var read in readTeam.Notes.Where(n => post["contentIds"].Values<string>().Contains((string)n["cId"])))
                        foreach (var appointee in Appointees(read).Where(a => (int)a["userId"] == user.UserId && (int)a["state"] == 0))
                            appointee["state"] = 1;
                    readTeam.Version++;
                    return new { version = readTeam.Version.ToString() };
                case "team/noteCompleteSave":
                    return NoteComplete(FindTeam(post, user), user, (string)post["contentId"]);
                case "team/noteLog":
                    return LogPage(FindTeam(post, user).Logs.Where(l => new[] { "userId", "actionType", "cId" }.All(f => post[f] == null || post[f].Type == JTokenType.Null || (string)post[f] == "0" || (string)post[f] == "" || (string)l[f] == (string)post[f])), post);
                case "team/noteCompleted":
                    return LogPage(FindTeam(post, user).Completed.Where(l => ((int?)post["userId"] ?? 0) is int u && (u == 0 || (int)l["userId"] == u) && InTimeRange((int?)post["searchTime"] ?? 0, (DateTime)l["completedTime"])), post);
                case "team/searchNotes":
                    var searched = FindTeam(post, user);
                    string keyWords = (string)post["keyWords"] ?? "";
                    var notesFound = searched.Notes.Where(n => (int)n["actionType"] != 3 && ((string)n["detail"]["content"] ?? "").Contains(keyWords)).Select(n => n["detail"]).Select(d => new JObject {
                        ["noteType"] = (int)d["status"] == 1 ? 1 : 0, ["cId"] = d["cId"], ["actionType"] = 1, ["createTime"] = d["createTime"], ["modifier"] = d["updateUserRealName"], ["logObj"] = new JObject { ["newContent"] = d["content"] },
                        ["remindSetting"] = d["remindSetting"], ["completedType"] = d["appointeeSetting"]?["completedType"], ["assignSetting"] = d["appointeeSetting"]?["appointeesUser"] });
                    var logsFound = searched.Logs.Where(l => ((string)l["logObj"]["newContent"] ?? "").Contains(keyWords)).OrderByDescending(LogId).Select(l => new JObject {
                        ["noteType"] = 2, ["cId"] = l["cId"], ["tId"] = l["tId"], ["actionType"] = l["actionType"], ["createTime"] = l["logTime"], ["modifier"] = l["userRealName"], ["logObj"] = l["logObj"] });
                    return Paged(notesFound.Concat(logsFound), post);
                case "team/content/list/time":
                    return Page(teams.Where(t => t.Users.Contains(user)).SelectMany(t => t.Notes.Where(n => (int)n["actionType"] != 3 && (int)n["detail"]["status"] != 1 && n["detail"]["remindSetting"] is JObject
                        && (!Appointees(n).Any() || Appointees(n).Any(a => (int)a["userId"] == user.UserId))).Select(n => new JObject((JObject)n["detail"]["remindSetting"]) { ["teamId"] = t.TeamId, ["cId"] = n["cId"], ["content"] = n["detail"]["content"], ["isRemind"] = true, ["fontColor"] = n["detail"]["fontColor"] })), post);
                default:
                    throw new StubError(404, "接口不存在: " + url);
            }
        }

        static List<T> Paged<T>(IEnumerable<T> items, JObject post)
        {
            int size = (int?)post["pageSize"] ?? 500;
            return items.Skip(Math.Max(((int?)post["page"] ?? 1) - 1, 0) * size).Take(size).ToList();
        }

        static object Page<T>(IEnumerable<T> items, JObject post) => new { count = items.Count(), datas = Paged(items, post) };

        static long LogId(JObject log) => long.Parse((string)log["tId"]);

        /// <summary>A page of logs: sortType 1 reads newest first from before indexId (or by page); otherwise the oldest
        /// entries after indexId come back newest first, as the client stores them in reverse. count is all that match.</summary>
        static object LogPage(IEnumerable<JObject> logs, JObject post)
        {
            long.TryParse((string)post["indexId"], out long index);
            int size = (int?)post["pageSize"] ?? 50;
            bool newest = (int?)post["sortType"] == 1;
            var pending = logs.Where(l => index == 0 || (newest ? LogId(l) < index : LogId(l) > index)).ToList();
            var page = newest ? pending.OrderByDescending(LogId).Skip(index == 0 ? Math.Max(((int?)post["page"] ?? 1) - 1, 0) * size : 0).Take(size)
                : pending.OrderBy(LogId).Take(size).Reverse();
            return new { count = pending.Count, datas = page.ToList() };
        }

        static bool InClasses(JObject log, JObject post)
            => string.IsNullOrEmpty((string)post["classIds"]) || ((string)post["classIds"]).Split(',').Contains((string)log["classId"]);

        /// <summary>The team completion filter: 0 all, -1 yesterday, 1 today, 2 this week, 3 last week, 4 this month, 5 last month.</summary>
        static bool InTimeRange(int searchTime, DateTime time)
        {
            DateTime today = DateTime.Today, week = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)), month = today.AddDays(1 - today.Day);
            switch (searchTime)
            {
                case -1: return time >= today.AddDays(-1) && time < today;
                case 1: return time >= today;
                case 2: return time >= week;
                case 3: return time >= week.AddDays(-7) && time < week;
                case 4: return time >= month;
                case 5: return time >= month.AddMonths(-1) && time < month;
                default: return true;
            }
        }

        /// <summary>The change as the logs show it: the old text, and the new text's middle that differs (diffType 1), found by trimming the common start and end.</summary>
        static JObject Difference(string old, string now)
        {
            old = old ?? "";
            now = now ?? "";
            int start = 0, end = 0;
            while (start < old.Length && start < now.Length && old[start] == now[start])
                start++;
            while (end < old.Length - start && end < now.Length - start && old[old.Length - 1 - end] == now[now.Length - 1 - end])
                end++;
            var items = new JArray();
            if (now.Length - start - end > 0)
                items.Add(new JObject { ["diffStartIndex"] = start, ["diffLength"] = now.Length - start - end, ["diffType"] = 1 });
            return new JObject { ["oldContent"] = old, ["newContentLength"] = now.Length, ["diffItems"] = items };
        }

        /// <summary>Checks the password (validateType 1) or the verify code last sent to the user's mobile (2).</summary>
        void Validate(Account user, JObject post)
        {
            string vCode = (string)post["vCode"];
            bool valid = (int?)post["validateType"] == 1 ? vCode == user.Password : vCodes.TryGetValue((string)user.Info["mobile"] ?? "", out string sent) && sent == vCode;
            if (!valid)
                throw new StubError(403, "密码或验证码错误");
        }

        void DeleteLog(Account user, int delType, string tId)
        {
            (delType == 1 ? user.Completed : user.TimeAxis).RemoveAll(l => (string)l["tId"] == tId);
            user.LogDels.Add(new JObject { ["delType"] = delType, ["indexId"] = tId, ["version"] = ++user.Version });
        }

        /// <summary>Puts back the classes and contents of a snapshot under a new version; what came later is deleted.</summary>
        static void Restore(Account user, Dictionary<string, Dictionary<string, JObject>> snapshot)
        {
            user.Version++;
            foreach (var (items, idName, saved) in new[] { (user.Classes, "classId", snapshot["classes"]), (user.Contents, "cId", snapshot["contents"]) })
            {
                foreach (string id in items.Keys.Except(saved.Keys).ToList())
                    items[id] = Change(user, id, idName, 3, (JObject)items[id]["detail"]);
                foreach (var item in saved)
                    items[item.Key] = Change(user, item.Key, idName, (int)item.Value["actionType"], (JObject)item.Value["detail"]);
            }
        }

        /// <summary>tool/upload/img: keeps the posted multipart file and answers its address, unencrypted, as the client reads it.</summary>
        string Upload(HttpListenerRequest request)
        {
            var stream = new MemoryStream();
            request.InputStream.CopyTo(stream);
            byte[] body = stream.ToArray();
            string text = Encoding.Latin1.GetString(body), boundary = "\r\n--" + (request.ContentType ?? "").Split(new[] { "boundary=" }, StringSplitOptions.None).Last().Trim('"');
            int start = text.IndexOf("\r\n\r\n") + 4, end = start < 4 ? -1 : text.IndexOf(boundary, start);
            if (end < 0)
                return Envelope(400, "没有上传文件");
            string file = Guid.NewGuid().ToString("N") + Path.GetExtension(System.Text.RegularExpressions.Regex.Match(text.Substring(0, start), "filename=\"([^\"]*)\"").Groups[1].Value);
            Directory.CreateDirectory(uploadDir);
            File.WriteAllBytes(Path.Combine(uploadDir, file), body.Skip(start).Take(end - start).ToArray());
            return JsonConvert.SerializeObject(new { code = 200, msg = "操作成功", data = new { filePath = prefix + "uploads/" + file } });
        }

        /// <summary>Takes over the posted fields that are set, but for the version and those named.</summary>
        static void Assign(JObject target, JObject post, params string[] skip)
        {
            foreach (var field in post.Properties().Where(f => f.Value.Type != JTokenType.Null && f.Name != "version" && !skip.Contains(f.Name)))
                target[field.Name] = field.Value;
        }

        static int ExtVersion(JToken version) => int.TryParse((string)version, out int number) ? number : 0;

        static void MemberChange(Team team, int userId, int actionType)
            => team.UserChanges.Add(new JObject { ["userId"] = userId, ["actionType"] = actionType, ["version"] = team.InfoVersion = ++team.Version, ["versionChangeTime"] = Now() });

        object TeamUser(Team team, Account member) => new
        {
            teamId = team.TeamId, userId = member.UserId, userNick = member.Name, userRealName = (string)team.Members[member.UserId]["userRealName"], userJob = (string)team.Members[member.UserId]["userJob"],
            userAvatar = "", roleType = team.CreateUserId == member.UserId ? 1 : 3, userState = 0, isOL = tokens.ContainsValue(member),
        };

        object DetailInfo(Team team, Account user) => new
        {
            teamId = team.TeamId, shortName = team.ShortName, name = team.Name, describe = team.Describe, userCount = team.Users.Count, userOnLineCount = team.Users.Count(tokens.ContainsValue),
            createTime = team.CreateTime, createUserId = team.CreateUserId, createUserName = team.Users.First(u => u.UserId == team.CreateUserId).Name, version = team.Version.ToString(),
            myRoleType = team.CreateUserId == user.UserId ? 1 : 3, myUserRealName = (string)team.Members[user.UserId]["userRealName"], myUserJob = (string)team.Members[user.UserId]["userJob"],
            isShowClass = (int)team.Members[user.UserId]["isShowClass"], noteAddPositionType = 0, noteCompleteActionType = 0,
            // Permissions are granted on the web; every member here holds all the note permissions (permissionsType 1).
            myPermissions = Enumerable.Range(1, 7).Select(p => new { permissionsType = 1, permissions = p }),
        };

        static JObject FindNote(Team team, string cId)
            => team.Notes.FirstOrDefault(n => (string)n["cId"] == cId && (int)n["actionType"] != 3) ?? throw new StubError(404, "内容不存在");

        static IEnumerable<JObject> Appointees(JObject note)
            => (note["detail"]["appointeeSetting"] as JObject)?["appointeesUser"]?.Children<JObject>() ?? Enumerable.Empty<JObject>();

        /// <summary>The note with its place among the team's live notes as sort.</summary>
        static JObject NoteRecord(Team team, JObject note)
        {
            note["detail"]["sort"] = team.Notes.Where(n => (int)n["actionType"] != 3).ToList().IndexOf(note) + 1;
            return note;
        }

        static void NoteChange(Team team, JObject note, int actionType)
        {
            note["actionType"] = actionType;
            note["version"] = ++team.Version;
            note["versionChangeTime"] = Now();
        }

        void TeamLog(Team team, Account user, JObject note, int actionType, string oldContent)
        {
            var detail = note["detail"];
            team.Logs.Add(new JObject { ["tId"] = (++logId).ToString(), ["cId"] = note["cId"], ["actionType"] = actionType, ["logTime"] = Now(), ["userId"] = user.UserId, ["userAvatar"] = "",
                ["userRealName"] = team.Members[user.UserId]["userRealName"], ["terminalId"] = 2,
                ["logObj"] = new JObject(Difference(oldContent, (string)detail["content"])) { ["newContent"] = detail["content"], ["newRemindInfo"] = detail["remindSetting"], ["newAppointeeInfo"] = detail["appointeeSetting"] } });
        }

        /// <summary>team/noteSave: actionType 1 adds the note before nextId (or last), 2 changes the posted fields, 3 deletes;
        /// a note that another member holds open can't be changed. The posted cId comes back as clientId.</summary>
        object NoteSave(Team team, Account user, JObject note)
        {
            int actionType = (int)note["actionType"];
            JObject saved;
            if (actionType == 1)
            {
                string cId = Guid.NewGuid().ToString("N");
                saved = new JObject { ["cId"] = cId, ["createUserId"] = user.UserId, ["detail"] = new JObject { ["cId"] = cId, ["status"] = 0, ["lineFeed"] = 0, ["createTime"] = Now(), ["occupyUserId"] = 0 } };
                int next = team.Notes.FindIndex(n => (string)n["cId"] == (string)note["nextId"]);
                team.Notes.Insert(next < 0 ? team.Notes.Count : next, saved);
            }
            else
            {
                saved = FindNote(team, (string)note["cId"]);
                int holder = (int)saved["detail"]["occupyUserId"];
                if (holder != 0 && holder != user.UserId)
                    throw new StubError(409, "该内容正在被" + team.Members[holder]["userRealName"] + "编辑");
            }
            var detail = (JObject)saved["detail"];
            string oldContent = actionType == 1 ? "" : (string)detail["content"];
            foreach (string field in new[] { "content", "lineFeed", "nextId", "status", "fontColor" }.Where(f => note[f] != null && note[f].Type != JTokenType.Null))
                detail[field] = note[field];
            foreach (string setting in new[] { "remindSetting", "appointeeSetting" }.Where(f => note[f] is JObject))
                detail[setting] = (int)note[setting]["actionType"] == 3 ? null : note[setting];
            detail["updateUserId"] = user.UserId;
            detail["updateUserRealName"] = team.Members[user.UserId]["userRealName"];
            detail["updateTime"] = Now();
            NoteChange(team, saved, actionType);
            TeamLog(team, user, saved, actionType, oldContent);
            return new { teamId = team.TeamId, version = team.Version.ToString(), notesResult = new { cId = (string)saved["cId"], clientId = (string)note["cId"], isSave = true, msg = "",
                updateTime = (string)detail["updateTime"], isChange = oldContent != (string)detail["content"], detail = NoteRecord(team, saved)["detail"] } };
        }

        /// <summary>team/noteCompleteSave: an appointee marks their part done (state 2); the note is completed when it has no
        /// appointees, when any one suffices (completedType 1) or when all are done.</summary>
        object NoteComplete(Team team, Account user, string cId)
        {
            var note = FindNote(team, cId);
            var detail = (JObject)note["detail"];
            var appointees = Appointees(note).ToList();
            foreach (var appointee in appointees.Where(a => (int)a["userId"] == user.UserId))
                appointee["state"] = 2;
            int completedType = appointees.Count == 0 ? -1 : (int)detail["appointeeSetting"]["completedType"];
            bool completed = completedType == -1 || completedType == 1 || appointees.All(a => (int)a["state"] == 2);
            if (completed)
            {
                detail["status"] = 1;
                var creator = accounts.First(a => a.UserId == (int)note["createUserId"]);
                team.Completed.Add(new JObject { ["tId"] = (++logId).ToString(), ["cId"] = cId, ["content"] = detail["content"], ["completedTime"] = Now(), ["userId"] = user.UserId, ["userAvatar"] = "",
                    ["userRealName"] = team.Members[user.UserId]["userRealName"], ["createUserId"] = creator.UserId, ["createUserRealName"] = team.Members.TryGetValue(creator.UserId, out JObject c) ? c["userRealName"] : creator.Name,
                    ["createTime"] = detail["createTime"], ["isImportant"] = (int?)(detail["remindSetting"] as JObject)?["remindRType"] == 1, ["isDelay"] = false, ["completedType"] = completedType, ["isOverTime"] = false, ["appointees"] = new JArray(appointees) });
            }
            NoteChange(team, note, 2);
            TeamLog(team, user, note, 4, (string)detail["content"]);
            return new { cId, isCompleted = completed ? 1 : 0, realRemindTime = (string)(detail["remindSetting"] as JObject)?["remindRealDateTime"], sort = (int)NoteRecord(team, note)["detail"]["sort"],
                versonNum = team.Version.ToString(), appointees };
        }

        /// <summary>The posted team; with a user given, only a team that user belongs to.</summary>
        Team FindTeam(JObject post, Account member)
            => teams.FirstOrDefault(t => t.TeamId == ((int?)post["teamId"] ?? 0) && (member == null || t.Users.Contains(member))) ?? throw new StubError(404, "团队不存在");

        /// <summary>Stores the posted classes and contents under a new version; a new item (no id) gets one.</summary>
        object SyncPost(Account user, JObject post)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (!user.Snapshots.ContainsKey(today))
                user.Snapshots[today] = JsonConvert.SerializeObject(new { classes = user.Classes, contents = user.Contents });
            user.Version++;
            var classIds = new Dictionary<string, string>();
            var classResults = new List<object>();
            foreach (JObject c in (post["classes"] as JArray ?? new JArray()))
            {
                // An add (action 1) gets a server id; the client's own id comes back as clientId.
                string id = (int)c["actionType"] == 1 || string.IsNullOrEmpty((string)c["classId"]) ? Guid.NewGuid().ToString("N") : (string)c["classId"];
                classIds[(string)c["clientId"] ?? id] = id;
                user.Classes[id] = Change(user, id, "classId", (int)c["actionType"], new JObject { ["name"] = c["name"], ["backColor"] = c["backColor"], ["sort"] = (int?)c["sort"] ?? 0 });
                classResults.Add(new { classId = id, clientId = (string)c["clientId"], isSave = true, msg = "" });
            }
            var contentResults = new List<object>();
            foreach (JObject c in (post["contents"] as JArray ?? new JArray()))
            {
                string id = (int)c["actionType"] == 1 || string.IsNullOrEmpty((string)c["cId"]) ? Guid.NewGuid().ToString("N") : (string)c["cId"];
                string classId = classIds.TryGetValue((string)c["clientClassId"] ?? "", out string mapped) ? mapped : (string)c["classId"];
                var detail = new JObject { ["classId"] = classId, ["content"] = c["content"], ["nextId"] = c["nextId"], ["lineFeed"] = (int?)c["lineFeed"] ?? 0, ["fontColor"] = c["fontColor"],
                    ["isRemind"] = c["remindSetting"] != null && c["remindSetting"].HasValues, ["remindSetting"] = c["remindSetting"], ["isCompleted"] = (c["completedList"] as JArray)?.Count > 0 ? 1 : 0 };
                user.Contents.TryGetValue(id, out JObject old);
                user.Contents[id] = Change(user, id, "cId", (int)c["actionType"], detail);
                var log = new JObject { ["cId"] = id, ["terminalId"] = 2, ["terminal"] = "PC", ["classId"] = classId, ["className"] = user.Classes.TryGetValue(classId ?? "", out JObject cls) ? cls["detail"]["name"] : "", ["fontColor"] = c["fontColor"] };
                user.TimeAxis.Add(new JObject(log) { ["tId"] = (++logId).ToString(), ["actionType"] = c["actionType"], ["content"] = c["content"], ["createTime"] = Now(), ["difference"] = Difference((string)old?["detail"]["content"], (string)c["content"]) });
                foreach (JObject done in (c["completedList"] as JArray ?? new JArray()))
                    user.Completed.Add(new JObject(log) { ["tId"] = (++logId).ToString(), ["content"] = done["content"], ["completedTime"] = done["completedTime"] });
                contentResults.Add(new { cId = id, clientId = (string)c["clientId"], classId, isSave = true, msg = "" });
            }
            return new { version = user.Version.ToString(), result = true, syncClassResult = classResults, syncContentResult = contentResults };
        }

        static JObject Change(Account user, string id, string idName, int actionType, JObject detail)
            => new JObject { [idName] = id, ["actionType"] = actionType, ["terminalId"] = 1, ["version"] = user.Version, ["versionChangeTime"] = Now(), ["detail"] = detail };

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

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
                syncUserInfoResult = new { isChange = user.InfoVersion > version, detail = new JObject(user.Info) { ["version"] = user.Version.ToString() } },
                syncUserSetResult = new { isChange = user.SetVersion > version, detail = user.SysSet },
                syncClearDataResult = new { isClearAllNote = false, isClearAllTimeAxis = false, isClearContentByClass = false, classIds = "" },
                SnapshotRestoreResult = new { snapshotDate = user.RestoreVersion > version ? user.RestoredDate : "" },
                syncContentLogDelResult = Page(user.LogDels.Where(d => (int)d["version"] > version), new JObject()),
            };
        }
    }
}
