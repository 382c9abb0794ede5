/*
 * Drives the game through the Game, EngineHost and Commands helpers, and checks the rules behind
 * loading, sign-in rewards, turntable draws, task success, withdrawal, the online envelope,
 * handbook paging and request errors. Each fact boots or resets the game. It then acts through
 * text commands such as "call View method", "drop id" or "click path", and asserts on the returned
 * screen text, on the account record and on singletons such as NetModel.Instance or
 * GetHandBookInfo.Instance. Facts change singleton fields between steps, so the order of steps
 * inside a fact matters. Engine time is advanced with RunFor, RunUntil or RunUntilIdle so timed
 * work can finish before the checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.script.network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Loading_stays_on_a_refused_sign_in_and_UpdateAllow_opens_the_scene_at_once()
    {
        // An empty device string gives a refused sign-in. After 7.5 seconds of engine time the
        // scene is still loading and the title shows the red error text.
        Game.Open("");
        EngineHost.RunFor(7.5f);
        Assert.Equal("loading", EngineHost.SceneName);
        Assert.Equal("<color=red>网络连接中断</color>", Game.Find<loading>().loadTitle.text);

        Game.Open(Game.NewAccount().Device);
        // With ConnectionTimes at -100 the scene is still loading after 0.6 seconds, although the
        // bar is already full.
        NetModel.Instance.ConnectionTimes = -100;
        EngineHost.RunFor(0.6f);
        Assert.Equal("loading", EngineHost.SceneName);
        Assert.Equal(1, Game.Node("loadImg").GetComponent<Image>().fillAmount);
        // UpdateAllow switches to SampleScene at once, with no further RunFor, and the sign-in
        // window opens there.
        Assert.Contains("window SignView", Game.Do("call loading UpdateAllow"));
        Assert.Equal("SampleScene", EngineHost.SceneName);
    }

    [Fact]
    public void Refused_replies_leave_coins_user_info_and_handbook_as_they_were()
    {
        var account = Game.Boot();
        Game.Do("call SignView btnSign");
        // With the bad token the later replies are refused. The account's 500 coins stay as set,
        // the top bar keeps 100, and toy 3 is shown while handbook entry 3 stays at "0".
        NetModel.Instance.Token = "bad";
        account.Coin = 500;
        string show = Game.Do("call RewardView GetCoin", "call mainUI MainGetUserInfo", "drop 3");
        Assert.Equal(500, account.Coin);
        Assert.Contains("top/myCoin: \"100\"", show);
        Assert.Contains("window RewardView", show);
        Assert.Equal("0", GetHandBookInfo.Instance.data[3].status);
        Assert.Contains("toy on show: id 3", show);
    }

    [Fact]
    public void Sign_in_awards_a_legend_doll_or_an_envelope_with_a_doll_and_ten_coins()
    {
        var account = Game.NewAccount();
        // With two days already signed, signing in awards one doll from ids 3, 8, … 38 and opens
        // no reward window.
        account.SignedDays = 2;
        Game.Boot(account);
        string show = Game.Do("call SignView btnSign");
        // Single throws unless exactly one candidate id has status "1", so this also checks that
        // only one doll from the set was awarded.
        int doll = new[] { 3, 8, 13, 18, 23, 28, 33, 38 }.Single(i => account.HandBook[i].status == "1");
        Assert.Contains("toy on show: id " + doll, show);
        Assert.Equal("1", GetHandBookInfo.Instance.data[doll].count);
        Assert.DoesNotContain("window RewardView", show);

        account = Game.NewAccount();
        // With four days signed, the doll comes from ids 4, 9, … 39, and WinRedPak also opens.
        // Coins go from 100 to 110 and Redcount becomes 0.3.
        account.SignedDays = 4;
        Game.Boot(account);
        show = Game.Do("call SignView btnSign");
        doll = new[] { 4, 9, 14, 19, 24, 29, 34, 39 }.Single(i => account.HandBook[i].status == "1");
        Assert.Contains("toy on show: id " + doll, show);
        Assert.Contains("window WinRedPak", show);
        Assert.Equal(110, account.Coin);
        Assert.Contains("top/myCoin: \"110\"", show);
        Assert.Equal(0.3m, account.Redcount);
    }

    [Fact]
    public void Turntable_shows_and_counts_a_doll_prize_and_draws_nothing_when_none_are_left()
    {
        var account = Game.NewAccount();
        // The account starts with two draws and one spin left. After that spin, a later btnStart
        // opens nothing.
        account.Draws = 2;
        account.LeftTimes = 1;
        account.Landings = 3;
        Game.Boot(account);
        Game.Do("call SignView CloseWin", "drop 101", "call TurnTableView btnStart");
        // The spin plays out over frames, so the engine runs until a toy is shown and then until
        // idle. Only then is the handbook checked for one doll from ids 1, 6, … 36.
        EngineHost.RunUntil(() => Commands.Show().Contains("toy on show"));
        EngineHost.RunUntilIdle();
        int doll = new[] { 1, 6, 11, 16, 21, 26, 31, 36 }.Single(i => account.HandBook[i].status == "1");
        Assert.Contains("toy on show: id " + doll, Commands.Show());

        string show = Game.Do("call TurnTableView btnTouchAgain");
        // One second after btnTouchAgain, Draws has risen from 2 to 3 and the turntable window is
        // still open.
        EngineHost.RunFor(1);
        Assert.Equal(3, account.Draws);
        Assert.Contains("window TurnTableView", show);
        Assert.DoesNotContain("window TurnTableView", Game.Do("call TurnTableView CloseWin"));
        // The turntable is reopened with no spins left, so btnStart draws nothing and closing
        // leaves no turntable window.
        PopControl.Instance.ShowWindowByName(PopModel.TurnTableView);
        Assert.DoesNotContain("window TurnTableView", Game.Do("call TurnTableView btnStart", "call TurnTableView CloseWin"));
    }

    [Fact]
    public void Task_success_follows_series_totals_and_daily_status_and_claimed_tasks_are_left_out()
    {
        Game.Boot();
        List<HandBookInfo_Data> book = GetHandBookInfo.Instance.data;
        TaskControl tasks = TaskControl.Instance;
        // Ids 10 to 13 alone leave task 2727 false, and setting id 14 to "2" makes it true.
        foreach (int i in new[] { 10, 11, 12, 13 }) book[i].status = "1";
        Assert.False(tasks.IsSucceseByTaskId("2727"));
        book[14].status = "2";
        Assert.True(tasks.IsSucceseByTaskId("2727"));
        Assert.False(tasks.IsSucceseByTaskId("2730"));
        // Task 2730 turns true only once ids 0 to 4 are set, while 2734 is still false at that
        // point.
        for (int i = 0; i < 5; i++) book[i].status = "1";
        Assert.True(tasks.IsSucceseByTaskId("2730"));
        Assert.False(tasks.IsSucceseByTaskId("2734"));

        // With ids 20 to 29 set, 2735 stays false while id 14 holds "2" and turns true once id 14
        // is "1".
        for (int i = 20; i < 30; i++) book[i].status = "1";
        Assert.False(tasks.IsSucceseByTaskId("2735"));
        book[14].status = "1";
        Assert.True(tasks.IsSucceseByTaskId("2735"));
        Assert.False(tasks.IsSucceseByTaskId("2736"));
        // 2736 turns true only after every handbook entry is set to "1".
        book.ForEach(d => d.status = "1");
        Assert.True(tasks.IsSucceseByTaskId("2736"));

        // Task 2714 follows daily entry 0: it is false until that status is "1". The unmatched id
        // 9999 reports success.
        Assert.False(tasks.IsSucceseByTaskId("2714"));
        GetDayTaskList.Instance.data[0].status = "1";
        Assert.True(tasks.IsSucceseByTaskId("2714"));
        Assert.True(tasks.IsSucceseByTaskId("9999"));

        // reFreshTask returns the ready ids. After daily entry 0 and the first achievement entry
        // are set to "2", 2714 and 2727 drop out while 2736 stays.
        Assert.Contains("2714", tasks.reFreshTask());
        GetDayTaskList.Instance.data[0].status = "2";
        GetAchieveTaskList.Instance.data.task_list[0].status = "2";
        List<string> ready = tasks.reFreshTask();
        Assert.DoesNotContain("2714", ready);
        Assert.DoesNotContain("2727", ready);
        Assert.Contains("2736", ready);
    }

    [Fact]
    public void A_refused_claim_shows_the_server_msg_and_keeps_the_task()
    {
        var account = Game.Boot();
        Game.Do("call SignView CloseWin");
        // Daily entry 1 is marked done locally while the account still holds "0". Closing
        // WinRedPak then makes the claim fail, the tip shows the reply's text, and the local
        // status stays "1".
        GetDayTaskList.Instance.data[1].status = "1";
        TaskControl.Instance.reFreshTask();
        TaskControl.Instance.ShowTaskReward();
        string show = Game.Do("call WinRedPak CloseWin");
        Assert.Contains("TipFly(Clone)/Text: \"任务未完成\"", show);
        Assert.Equal("1", GetDayTaskList.Instance.data[1].status);
        Assert.Equal("0", account.DayTasks[1].status);
    }

    [Fact]
    public void Closing_the_toy_view_turns_the_power_off_prompts_ready_tasks_and_adds_toys_at_five()
    {
        var account = Game.NewAccount();
        // Daily entry 0 starts at a pass count of 4. After the drop and the close, Game.Machine
        // reads 15 more toys than before.
        account.DayTasks[0].pass_count = "4";
        Game.Boot(account);
        string show = Game.Do("call SignView CloseWin", "drop 1");
        int machine = Game.Machine(show);
        GetDayTaskList.Instance.data[3].status = "1";
        // IsPOWER is 2 with the power UI on. Closing ShowToyView sets it back to 0, restores
        // btnCatch to full fill with main_button, and shows daily entry 3, which is marked "1", in
        // taskNode.
        NetModel.Instance.IsPOWER = 2;
        MainControl.Instance.ShowPowerUi(true);
        show = Game.Do("call ShowToyView CloseWin");
        Assert.Equal(0, NetModel.Instance.IsPOWER);
        Assert.Contains("btnCatch (image fill=1.00 sprite=main_button)", show);
        Assert.Contains("taskNode/task_title: \"抓取5只史诗娃娃\"", show);
        Assert.Equal(machine + 15, Game.Machine(show));
    }

    [Fact]
    public void Hidden_red_packets_hide_the_top_bar_and_sign_in_and_skip_the_landing_activity()
    {
        // The callback sets IsHideRed. After it, no coin bar or sign-in window appears and
        // Landings stays 0, yet the dropped toy still counts in entry 3.
        var account = Game.Boot(null, null, () => NetModel.Instance.IsHideRed = true);
        string show = Game.Do("drop 3");
        Assert.DoesNotContain("top/myCoin", show);
        Assert.DoesNotContain("window SignView", show);
        Assert.Equal(0, account.Landings);
        Assert.Equal("1", account.HandBook[3].count);
        Assert.DoesNotContain("window SignView", Game.Do("call mainUI MainGeWxToken"));
    }

    [Fact]
    public void Withdrawal_leaves_out_a_closed_special_and_follows_sign_in_and_doll_progress()
    {
        var account = Game.NewAccount();
        // With SpecialStatus of 1 then 0, item_1 shows 0.5元 with img_di, item_2 has no img_di, and
        // no item_6 is built.
        account.SpecialStatus = new List<float> { 1, 0 };
        account.SignedDays = 4;
        account.LastSign = DateTime.Today;
        Game.Boot(account);
        GetDayTaskList.Instance.data[0].pass_count = "7";
        string show = Game.Do("call mainUI showRmbView");
        Assert.Contains("item_1/item_money: \"0.5元\"", show);
        Assert.Contains("item_1/img_di", show);
        Assert.DoesNotContain("item_2/img_di", show);
        Assert.DoesNotContain("item_6", show);
        // Four of five signed days leave the button disabled and the first mission at 4/5, a fill
        // of 0.80. The second mission's 0.47 fill fits 7 of 15, since 7/15 ≈ 0.467.
        Assert.Contains("btn_tixian [button disabled]", show);
        Assert.Contains("mession_1/mess_title: \"提现需要连续签到 <color=#FD6029>5天</color>\"", show);
        Assert.Contains("mession_1/progess: \"4/5\"", show);
        Assert.Contains("mession_1/img_progress (image fill=0.80)", show);
        Assert.Contains("mession_2/img_progress (image fill=0.47)", show);
        Assert.DoesNotContain("mession_3", show);
        // InitItem 2 builds no second mission at first. Once the sign day is "32" it shows the
        // fifteen-doll mission, and InitItem 4 shows 7/40 with no third mission.
        Assert.DoesNotContain("mession_2", Game.Do("call WinRMB InitItem 2"));

        GetSignInfo.Instance.data.day = "32";
        Assert.Contains("mession_2/mess_title: \"获取15只娃娃(含5只史诗及以上)\"", Game.Do("call WinRMB InitItem 2"));
        show = Game.Do("call WinRMB InitItem 4");
        Assert.Contains("mession_2/progess: \"7/40\"", show);
        Assert.DoesNotContain("mession_3", show);
    }

    [Fact]
    public void Online_envelope_stops_at_the_cap_counts_down_and_keeps_its_count_over_a_restart()
    {
        // PlayerPrefs are kept in this temp file, so the second Boot with the same path reads back
        // online_count.
        string prefs = System.IO.Path.GetTempFileName() + ".json";
        var account = Game.Boot(null, prefs);
        // The gap is 1 second, the cap is 2 and the countdown starts at 0. The first BtnOnline
        // opens an envelope, and an immediate second press shows the not-yet-time tip. After 1.5
        // seconds the saved countdown is 0.
        NetModel.Instance.online_timegab = 1;
        NetModel.Instance.online_maxcount = 2;
        NetModel.Instance.Online_timecount = 0;
        Game.Do("call SignView CloseWin", "call mainUI BtnOnline", "call WinRedPak CloseWin");
        Assert.Contains("\"未到领取时间\"", Game.Do("call mainUI BtnOnline"));
        EngineHost.RunFor(1.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("online_timecount"));

        // BtnOnline called on a loading component on an inactive object still opens WinRedPak and
        // brings online_count to the cap of 2. The next press shows the all-claimed tip.
        var screen = new GameObject("loading");
        screen.SetActive(false);
        screen.AddComponent<loading>().BtnOnline();
        Assert.Contains("window WinRedPak", Commands.Show());
        Assert.Equal(2, PlayerPrefs.GetInt("online_count"));
        NetModel.Instance.Online_timecount = 0;
        Assert.Contains("\"已领完,明日再来\"", Game.Do("call WinRedPak CloseWin", "call mainUI BtnOnline"));

        // Rebooting on the same prefs keeps the count at 2. Setting "today" to "0" and reloading
        // the scene clears the count in NetModel and in prefs, and restarts the countdown at about
        // 60.
        Game.Boot(account, prefs);
        Assert.Equal(2, NetModel.Instance.Online_count);
        PlayerPrefs.SetString("today", "0");
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunUntilIdle();
        Assert.Equal(0, NetModel.Instance.Online_count);
        Assert.Equal(0, PlayerPrefs.GetInt("online_count"));
        Assert.InRange(NetModel.Instance.Online_timecount, 59, 60);
    }

    [Fact]
    public void Handbook_pages_place_their_dolls_and_switch_with_next_and_last()
    {
        var account = Game.NewAccount();
        // Owning ids 25 and 39 gives 2/40. The first page has btnNext but no btnLast and no
        // pager_2.
        account.HandBook[25].status = "1";
        account.HandBook[39].status = "1";
        Game.Boot(account);
        string show = Game.Do("call SignView CloseWin", "call mainUI btnhandbook");
        Assert.Contains("img_coin/Text: \"2/40\"", show);
        Assert.Contains("btnNext", show);
        Assert.DoesNotContain("pager_2", show);
        Assert.DoesNotContain("btnLast", show);

        // On page two, id 25 sits at item_2/imgbg_1 and id 39 at item_4/imgbg_5, and btnNext is
        // gone.
        show = Game.Do("call HandBookView OnButtonNext");
        Assert.Contains("pager_2/item_2/imgbg_1/img_ani", show);
        Assert.Contains("pager_2/item_4/imgbg_5/img_ani", show);
        Assert.DoesNotContain("btnNext", show);
        // Clicking the owned doll's image shows toy 25. OnButtonLast then brings back page one
        // with btnNext.
        Assert.Contains("toy on show: id 25", Game.Do("click pager_2/item_2/imgbg_1/img_ani"));
        show = Game.Do("call HandBookView OnButtonLast");
        Assert.Contains("btnNext", show);
        Assert.DoesNotContain("pager_2", show);
    }

    [Fact]
    public void Request_helpers_give_their_error_results()
    {
        // Each helper targets a missing path (404) or a closed URL, and the callbacks record into
        // r once the engine is idle.
        Game.Reset();
        var r = new Dictionary<string, object>();
        MyUnityWebRequest web = MyUnityWebRequest.Instance;
        web.myGet(Web.Url + "missing", new Dictionary<string, string>(), (ok, text) => r["myGet"] = ok || text != null);
        web.myPost(Web.ClosedUrl, new Dictionary<string, string>(), (ok, text) => r["myPost"] = ok || text != null);
        web.Get(Web.Url + "missing", uwr => r["Get"] = uwr.isHttpError && uwr.responseCode == 404);
        web.GetTexture(Web.Url + "missing", texture => r["GetTexture"] = texture);
        web.GetAssetBundle(Web.ClosedUrl, bundle => r["GetAssetBundle"] = bundle);
        web.GetAudioClip(Web.Url + "missing", clip => r["GetAudioClip"] = clip);
        web.Post(Web.ClosedUrl, new List<UnityEngine.Networking.IMultipartFormSection>(), uwr => r["Post"] = uwr.isNetworkError);
        web.UploadByPut(Web.Url + "missing", new byte[1], ok => r["UploadByPut"] = ok);
        EngineHost.RunUntilIdle();
        // myGet and myPost give false with null text, Get sees an HTTP 404, and the texture and
        // bundle callbacks get null.
        Assert.Equal(false, r["myGet"]);
        Assert.Equal(false, r["myPost"]);
        Assert.Equal(true, r["Get"]);
        Assert.Null(r["GetTexture"]);
        Assert.Null(r["GetAssetBundle"]);
        // No key means the GetAudioClip callback never ran on the 404. Post reports a network
        // error and UploadByPut gives false.
        Assert.False(r.ContainsKey("GetAudioClip"));
        Assert.Equal(true, r["Post"]);
        Assert.Equal(false, r["UploadByPut"]);
    }
}
