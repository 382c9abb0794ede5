// Stand-in for the game's server, which is not part of this repository: an HTTP server on a
// loopback port that keeps its accounts in memory and answers the game's calls as JSON shaped by
// the game's own reply classes. Every answer follows from the account's state and the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// Picks a free loopback port by opening and closing a TcpListener on port 0, then answers
    /// requests one at a time on a background thread. Each request's query-string and form-body
    /// fields are merged, and Handle runs under a lock on Accounts, the same lock Register takes.
    /// The path chooses the action: wxToken creates or reuses the device's account and gives it a
    /// new token, and any other path first finds the account by that token and fails without it.
    /// Collecting a doll through updateMapCount recounts achievement progress, and dayTaskReward
    /// pays a finished task's red-envelope reward once by moving its status from 1 to 2.
    /// </summary>
    public class Account
    {
        public string Device, Uid, Token, Gid;
        public int Coin = 100, Babynum, LeftTimes = 5, Draws, Landings;
        public decimal Redcount;
        public bool NewUser = true;
        // Days signed in this seven-day cycle, and the date of the last sign-in.
        public int SignedDays;
        public DateTime LastSign;
        public List<float> SpecialStatus = new List<float> { 0, 0 };
        public List<HandBookInfo_Data> HandBook;
        public List<Daytask_Data> DayTasks;
        public List<A_Task_list> Achievements;
        public bool SignedToday => LastSign == DateTime.Today;
    }

    public class Server : IDisposable
    {
        static readonly string[] Series = { "兔子", "蛙蛙熊", "柴犬", "猫咪", "水塔", "小鳄鱼", "独角兽", "小恐龙" };
        static readonly string[] Grades = { "doll", "ordinary_doll", "rare_doll", "epic_doll", "legend_doll" };
        static readonly string[] GradeNames = { "", "普通", "稀有", "史诗", "传说" };
        static readonly (string type, string reward)[] SignAwards =
            { ("coin", "50"), ("coin", "100"), ("legend_doll", "1"), ("coin", "150"), ("red", "0.3"), ("coin", "200"), ("legend_doll", "1") };
        // The turntable's slots, clockwise from the pointer; draws go round them in turn.
        static readonly string[] Slots = { "coin", "red", "rare_doll", "red", "coin", "red", "epic_doll", "red" };
        static readonly (string type, int count, string detail)[] DayTaskKinds =
        {
            ("doll", 5, "抓取5只娃娃"), ("ordinary_doll", 5, "抓取5只普通娃娃"), ("rare_doll", 5, "抓取5只稀有娃娃"),
            ("epic_doll", 5, "抓取5只史诗娃娃"), ("legend_doll", 5, "抓取5只传说娃娃"), ("doll", 15, "抓取15只娃娃"),
            ("ordinary_doll", 10, "抓取10只普通娃娃"), ("rare_doll", 10, "抓取10只稀有娃娃"), ("epic_doll", 4, "抓取4只史诗娃娃"),
            ("legend_doll", 2, "抓取2只传说娃娃"), ("video", 5, "观看5次视频广告"), ("video", 8, "观看8次视频广告"), ("video", 15, "观看15次视频广告"),
        };
        // Achievements 2727-2734 need all five dolls of a series (by the series' first handbook
        // index); 2735 and 2736 need 20 and 40 dolls collected.
        static readonly int[] SeriesStart = { 10, 15, 20, 0, 25, 30, 35, 5 };

        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public string Url { get; }

        public Server()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                var fields = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
                fields.Add(HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd()));
                string reply;
                lock (Accounts) reply = JsonConvert.SerializeObject(Handle(ctx.Request.Url.AbsolutePath.Trim('/'), k => fields[k] ?? ""));
                byte[] body = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        static Basedata Fail(string msg) => new Basedata { code = "0", msg = msg };
        static Basedata Ok() => new Basedata { code = "1", msg = "ok" };
        static string Money(decimal m) => m.ToString("0.00", CultureInfo.InvariantCulture);

        object Handle(string path, Func<string, string> arg)
        {
            if (path == "wxToken") return SignIn(arg("device"));
            Account a = Accounts.Values.FirstOrDefault(x => x.Token == arg("token") && arg("token") != "");
            if (a == null) return Fail("token无效");
            if (a.SignedDays == 7 && !a.SignedToday) a.SignedDays = 0;
            int day = a.SignedToday ? a.SignedDays : a.SignedDays + 1;
            switch (path)
            {
                case "userInfo":
                    return new GetUserInfo { code = "1", msg = "ok", data = new DataGetUserInfo { coin = a.Coin + "", redcount = Money(a.Redcount), babynum = a.Babynum + "", tili_left_time = "0", newUser = a.NewUser ? "1" : "0" } };
                case "signInfo":
                    return new GetSignInfo { code = "1", msg = "ok", data = new GetSignInfo_Data { day = a.SignedDays + "", status = a.SignedToday ? "1" : "0", withdrawalStatus = "0" } };
                case "signList":
                    return new GetSignList
                    {
                        code = "1", msg = "ok", day = day + "",
                        data = SignAwards.Select((s, i) => new GetSignList_List { day = i + 1 + "", state = i < a.SignedDays ? "1" : "0", award_type = s.type, award = s.reward, num = s.reward, reward = s.reward }).ToList(),
                    };
                case "sign":
                    if (a.SignedToday) return Fail("今日已签到");
                    a.SignedDays++;
                    a.LastSign = DateTime.Today;
                    var award = SignAwards[a.SignedDays - 1];
                    if (award.type == "red") a.Redcount += decimal.Parse(award.reward, CultureInfo.InvariantCulture);
                    return new DoSignBackInfo { code = "1", msg = "ok", data = new DoSignBackInfo_Data { reward = award.reward, reward_type = award.type } };
                case "serverTime":
                    return new SeverTimeData { code = "1", msg = "ok", data = DateTimeOffset.Now.ToUnixTimeSeconds() + "" };
                case "handBook":
                    return new GetHandBookInfo { code = "1", msg = "ok", data = a.HandBook };
                case "dayTaskList":
                    return new GetDayTaskList { code = "1", msg = "ok", data = a.DayTasks };
                case "achieveTaskList":
                    return new GetAchieveTaskList { code = "1", msg = "ok", data = new GetAchieveTaskList_Data { task_list = a.Achievements, index = "0" } };
                case "shareRedInfo":
                    return new GetShareRedInfo
                    {
                        code = "1", msg = "ok",
                        data = new ShareRedInfo_Data { time = new[] { DateTime.Today.ToString("yyyy-MM-dd") }, total = Money(a.Redcount), yes = "0.00", num = "1", todayNum = "1", today = Money(a.Redcount), share = "0", name = new[] { a.Device }, people = "1", imgArr = new[] { "" }, count = "1", mark = new[] { 0f }, roll_times = "0" },
                    };
                case "redBalance":
                    return new GetRedBalanceJson
                    {
                        code = "1", msg = "ok",
                        data = new GetRedBalanceJsonData
                        {
                            game_coin = a.Coin + "", money = Money(a.Redcount), openid = "", name = a.Device, nickname = a.Device, uid = a.Uid, exchange_rate = "10000", count = "0",
                            withdrawal_amount = new List<float> { 1, 5, 10, 20, 50, 100 }, special_arr = new List<float> { 0.3f, 0.5f }, special_status = a.SpecialStatus,
                            triggers_max_num = new List<float>(), triggers_now_num = new List<float>(), money_code = new List<float>(), left_num = new List<float>(),
                            special_arr2 = new List<float>(), special_status2 = new List<float>(), new_status = "0", is_get_new = "0", rain_count = "0", rain_free_count = "0", left_time = "0", float_count = "0",
                        },
                    };
                case "luckyDrawList":
                    return new GetLuckyDrawListInfo
                    {
                        code = "1", msg = "ok",
                        data = new GetLuckyDrawListInfoData { left_times = a.LeftTimes + "", list = Slots.Select((s, i) => new GetLuckyDrawListList { id = i + 1 + "", type = s, name = s, num = "1", value = Prize(s) }).ToList() },
                    };
                case "luckDraw":
                    if (a.LeftTimes <= 0) return Fail("抽奖次数已用完");
                    a.LeftTimes--;
                    string slot = Slots[a.Draws++ % Slots.Length];
                    return new GetLuckDrawResult { code = "1", msg = "ok", data = new GetLuckDrawResult_Data { id = a.Draws + "", item_type = slot, num = Prize(slot) } };
                case "activeType":
                    return new GetActiveTypeInfo { code = "1", msg = "ok", data = new GetActiveTypeInfoData { type = a.Landings++ % 5 + 1 + "" } };
                case "updateUserInfo":
                    if (arg("type") != "coin" || !float.TryParse(arg("num"), NumberStyles.Float, CultureInfo.InvariantCulture, out float num)) return Fail("参数错误");
                    a.Coin += (int)num;
                    return Ok();
                case "updateMapCount":
                    HandBookInfo_Data doll = Doll(a, arg("id"));
                    if (doll == null || !int.TryParse(arg("count"), out int count)) return Fail("参数错误");
                    doll.count = int.Parse(doll.count) + count + "";
                    doll.status = "1";
                    a.Babynum += count;
                    UpdateAchievements(a);
                    return Ok();
                case "updateRedStatus":
                    HandBookInfo_Data red = Doll(a, arg("id"));
                    if (red == null) return Fail("参数错误");
                    if (red.status == "0") return Fail("未收集该娃娃");
                    if (red.red_status == "1") return Fail("红包已领取");
                    red.red_status = "1";
                    a.Redcount += 0.1m;
                    return Ok();
                case "saveDayTaskCount":
                    List<Daytask_Data> tasks = a.DayTasks.Where(t => t.type == arg("type")).ToList();
                    if (tasks.Count == 0) return Fail("参数错误");
                    foreach (Daytask_Data t in tasks)
                    {
                        t.pass_count = int.Parse(t.pass_count) + 1 + "";
                        if (t.status == "0" && int.Parse(t.pass_count) >= int.Parse(t.count)) t.status = "1";
                    }
                    return Ok();
                case "dayTaskReward":
                    return Claim(a, arg("task_id"));
                default:
                    return Fail("未知请求");
            }
        }

        object SignIn(string device)
        {
            if (device == "") return Fail("设备号为空");
            if (Accounts.TryGetValue(device, out Account a)) a.NewUser = false;
            else a = Register(device);
            a.Token = Guid.NewGuid().ToString("N");
            return new GetWxTokenInfo
            {
                code = "1", msg = "ok", gamedata = "", img = "",
                userinfo = new Userinfo { uid = a.Uid, device = device, token = a.Token, type = "1" },
                autho = new Autho { device = device, gid = a.Gid, invite_xcx_code = "" },
            };
        }

        /// <summary>A new account for the device, as its first sign-in makes it.</summary>
        public Account Register(string device)
        {
            lock (Accounts)
            {
                var a = Accounts[device] = new Account { Device = device, Uid = Accounts.Count + 1 + "", Gid = "1" };
                a.HandBook = Enumerable.Range(0, 40).Select(i => new HandBookInfo_Data
                {
                    id = i + 1 + "", name = GradeNames[i % 5] + Series[i / 5], grade = Grades[i % 5], coin = "10", a_type = i / 5 + 1 + "", status = "0", count = "0", red_status = "0",
                }).ToList();
                a.DayTasks = DayTaskKinds.Select((k, i) => new Daytask_Data
                {
                    id = 2714 + i + "", type = k.type, count = k.count + "", detail = k.detail, reward_type = i % 2 == 0 ? "1" : "2", reward_count = i % 2 == 0 ? "50" : "0.3", pass_count = "0", status = "0",
                }).ToList();
                a.Achievements = Enumerable.Range(0, 10).Select(i => new A_Task_list
                {
                    id = 2727 + i + "", type = i < 8 ? "series" : "total", detail = i < 8 ? "集齐全部" + Series[SeriesStart[i] / 5] : i == 8 ? "集齐20只娃娃" : "集齐全部娃娃",
                    reward_type = "2", reward = "0.5", count = i < 8 ? "5" : i == 8 ? "20" : "40", pass_count = "0", status = "0",
                }).ToList();
                return a;
            }
        }

        static string Prize(string slot) => slot == "coin" ? "50" : slot == "red" ? "0.3" : "1";

        static HandBookInfo_Data Doll(Account a, string id) =>
            int.TryParse(id, out int n) && n >= 1 && n <= a.HandBook.Count ? a.HandBook[n - 1] : null;

        static void UpdateAchievements(Account a)
        {
            int total = a.HandBook.Count(d => d.status == "1");
            for (int i = 0; i < a.Achievements.Count; i++)
            {
                A_Task_list t = a.Achievements[i];
                t.pass_count = (i < 8 ? a.HandBook.Skip(SeriesStart[i]).Take(5).Count(d => d.status == "1") : total) + "";
                if (t.status == "0" && int.Parse(t.pass_count) >= int.Parse(t.count)) t.status = "1";
            }
        }

        static Basedata Claim(Account a, string id)
        {
            Daytask_Data day = a.DayTasks.FirstOrDefault(t => t.id == id);
            A_Task_list achieve = a.Achievements.FirstOrDefault(t => t.id == id);
            if (day == null && achieve == null) return Fail("任务不存在");
            string status = day?.status ?? achieve.status;
            if (status == "0") return Fail("任务未完成");
            if (status == "2") return Fail("奖励已领取");
            if (day != null) day.status = "2";
            else achieve.status = "2";
            // Envelopes are paid here; coin rewards are credited by the game through updateUserInfo.
            if ((day?.reward_type ?? achieve.reward_type) == "2") a.Redcount += decimal.Parse(day?.reward_count ?? achieve.reward, CultureInfo.InvariantCulture);
            return Ok();
        }

        public void Dispose() => listener.Close();
    }
}
