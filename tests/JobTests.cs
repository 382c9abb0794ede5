using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.script.network;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/jobs.md, driven as the player drives it.</summary>
public class JobTests
{
    /// <summary>
    /// The sizes checked below are those of the replies a new account receives, read from the reply
    /// singletons the loading scene filled.
    /// </summary>
    [Fact]
    public void Loading_signs_in_loads_every_reply_and_opens_the_main_scene()
    {
        var account = Game.Boot();
        Assert.Equal("SampleScene", EngineHost.SceneName);
        Assert.Equal(account.Token, NetModel.Instance.Token);
        Assert.Equal(account.Token, PlayerPrefs.GetString("token"));
        Assert.Equal("1", GetUserInfo.Instance.code);
        Assert.Equal(40, GetHandBookInfo.Instance.data.Count);
        Assert.Equal(7, GetSignList.Instance.data.Count);
        Assert.Equal(13, GetDayTaskList.Instance.data.Count);
        Assert.Equal(10, GetAchieveTaskList.Instance.data.task_list.Count);
        Assert.Equal(6, GetRedBalanceJson.Instance.data.withdrawal_amount.Count);
        Assert.Equal("0.00", GetShareRedInfo.Instance.data.today);
        Assert.Equal("5", GetLuckyDrawListInfo.Instance.data.left_times);
        Assert.Equal("0", GetSignInfo.Instance.data.status);
    }

    [Fact]
    public void Main_screen_shows_the_data_opens_sign_in_fills_the_machine_and_counts_down()
    {
        Game.Boot();
        string show = Commands.Show();
        Assert.Contains("top/myCoin: \"100\"", show);
        Assert.Contains("top/myMoney: \"0.00元\"", show);
        Assert.Contains("top/myRedShare: \"0.00元\"", show);
        // A new account that has not signed in today (sign status 0 in the first test) finds the
        // sign-in window open at boot, which is why later tests close it first.
        Assert.Contains("window SignView", show);
        Assert.Contains("toys in machine: 15", show);
        Assert.Contains("audio audioSource_music: Bgm", show);
        Assert.Equal("1", PlayerPrefs.GetString("today"));
        // Running 1.1 s of frames lets the online countdown tick; the range allows for an extra
        // tick, and the saved value must match the live one.
        EngineHost.RunFor(1.1f);
        Assert.InRange(NetModel.Instance.Online_timecount, 57, 59);
        Assert.Equal(NetModel.Instance.Online_timecount, PlayerPrefs.GetInt("online_timecount"));
    }

    [Fact]
    public void Sign_in_marks_today_gives_the_coin_award_and_is_refused_a_second_time()
    {
        var account = Game.Boot();
        Assert.Contains("SignView/day_1/day_t", Commands.Show());
        // Signing in closes the sign window and opens the reward window with the 50-coin award;
        // the coins are credited only from the reward window, as the next test shows.
        string show = Game.Do("call SignView btnSign");
        Assert.Equal(1, account.SignedDays);
        Assert.Contains("RewardView/showText: \"游戏币+50\"", show);
        Assert.DoesNotContain("window SignView", show);

        Game.Do("call RewardView CloseWin");
        // Reopening the window by hand and pressing again must leave the sign count at 1 and open
        // no reward.
        PopControl.Instance.ShowWindowByName(PopModel.SignView);
        show = Game.Do("call SignView btnSign");
        Assert.Contains("day_1/sign_already", show);
        Assert.Contains("btn_sign [button disabled]", show);
        Assert.DoesNotContain("window RewardView", show);
        Assert.Equal(1, account.SignedDays);
    }

    [Fact]
    public void Reward_window_credits_the_coins_flies_them_and_closes()
    {
        var account = Game.Boot();
        // The starting balance of 100 plus the 50 award gives the 150 checked on the server
        // account and on the label, once touchGet is pressed.
        string show = Game.Do("call SignView btnSign", "call RewardView touchGet");
        Assert.Equal(150, account.Coin);
        Assert.Contains("top/myCoin: \"150\"", show);
        Assert.DoesNotContain("window RewardView", show);
        // Ten coin clones fly, and all of them must be gone within 2 s of frames.
        Assert.Equal(10, Game.Count("coin(Clone)"));
        Assert.True(EngineHost.RunUntil(() => Game.Count("coin(Clone)") == 0, 2));
    }

    [Fact]
    public void Coins_for_watching_are_credited_and_the_window_closes()
    {
        var account = Game.Boot();
        // Watching pays 20, so 100 + 20 = 120 on both the account and the label.
        string show = Game.Do("call SignView CloseWin", "call mainUI btnAddCoinView");
        Assert.Contains("AddCoinView/txt_dec: \"游戏币 + 20\"", show);
        show = Game.Do("call AddCoinView WatchJlGetCoin");
        Assert.Equal(120, account.Coin);
        Assert.Contains("top/myCoin: \"120\"", show);
        Assert.DoesNotContain("window AddCoinView", show);

        EngineHost.RunFor(1.2f);
        // The second round presses ContinueButton, which flies ten coins but leaves the balance at
        // 120.
        show = Game.Do("call mainUI btnAddCoinView", "call AddCoinView ContinueButton");
        Assert.Equal(10, Game.Count("coin(Clone)"));
        Assert.DoesNotContain("window AddCoinView", show);
        Assert.Equal(120, account.Coin);
    }

    [Fact]
    public void Turntable_draws_spins_to_the_prize_refuses_presses_while_spinning_and_draws_again()
    {
        var account = Game.NewAccount();
        // With three landings on the account, dropping toy 101 opens the turntable; in the landing
        // test, the default account gets coins and an envelope from the same toy instead.
        account.Landings = 3;
        Game.Boot(account);
        Assert.Contains("window TurnTableView", Game.Do("call SignView CloseWin", "drop 101"));
        // Two quick presses count as one draw: left_times falls from the 5 given at loading to 4,
        // and CloseWin during the spin leaves the window open.
        string show = Game.Do("call TurnTableView btnStart", "call TurnTableView btnStart", "call TurnTableView CloseWin");
        Assert.Equal(4, account.LeftTimes);
        Assert.Contains("window TurnTableView", show);
        // The reward window appears only when the spin ends; by then the wheel rests at the angle
        // checked below.
        EngineHost.RunUntil(() => Commands.Show().Contains("window RewardView"));
        show = Commands.Show();
        Assert.Contains("RewardView/showText: \"游戏币+50\"", show);
        Assert.Contains("btn_Again [button enabled]", show);
        Assert.InRange(Game.Node("img_turn").transform.eulerAngles.z, 22, 23);

        // Again draws a second time (4 to 3); once that spin ends, the turntable closes and the
        // envelope window opens.
        Game.Do("call TurnTableView btnTouchAgain");
        EngineHost.RunUntil(() => Game.Node("TurnTableView") == null);
        show = Commands.Show();
        Assert.Equal(3, account.LeftTimes);
        Assert.DoesNotContain("window TurnTableView", show);
        Assert.Contains("window WinRedPak", show);
    }

    [Fact]
    public void Handbook_counts_the_collection_and_a_first_click_claims_the_envelope()
    {
        var account = Game.NewAccount();
        // Marking HandBook[3] collected makes the counter read 1/40 and puts a clickable envelope
        // on the fourth slot, imgbg_4, while the first slot has none.
        account.HandBook[3].status = "1";
        Game.Boot(account);
        string show = Game.Do("call SignView CloseWin", "call mainUI btnhandbook");
        Assert.Contains("img_coin/Text: \"1/40\"", show);
        Assert.Contains("pager_1/item_1/imgbg_4/img_ani [button enabled]", show);
        Assert.DoesNotContain("imgbg_1/img_ani", show);

        // The first click claims the envelope (red_status 1) and opens the red packet window,
        // which names the toy.
        show = Game.Do("click pager_1/item_1/imgbg_4/img_ani");
        Assert.Equal("1", account.HandBook[3].red_status);
        Assert.Contains("window WinRedPak", show);
        Assert.Contains("text_toy: \"史诗兔子\"", show);

        // After the claim, a click shows the toy instead, and the envelope's 0.1 has reached
        // Redcount.
        show = Game.Do("call WinRedPak CloseWin", "click pager_1/item_1/imgbg_4/img_ani");
        Assert.DoesNotContain("window WinRedPak", show);
        Assert.Contains("toy on show: id 3", show);
        Assert.Equal(0.1m, account.Redcount);
    }

    [Fact]
    public void Landing_toys_count_dolls_give_coins_open_the_box_and_the_activities()
    {
        var account = Game.Boot();
        // Dropping toy 3 counts it on the server, marks it collected in the game's handbook copy,
        // and moves both the first daily task and task 2717 to 1.
        string show = Game.Do("call SignView CloseWin", "drop 3");
        Assert.Equal("1", account.HandBook[3].count);
        Assert.Equal("1", GetHandBookInfo.Instance.data[3].status);
        Assert.Equal("1", account.DayTasks.Single(t => t.id == "2717").pass_count);
        Assert.Equal("1", account.DayTasks[0].pass_count);
        Assert.Contains("toy on show: id 3", show);

        // Toy 8 is counted but not put on show.
        show = Game.Do("drop 8");
        Assert.Equal("1", account.HandBook[8].count);
        Assert.DoesNotContain("toy on show: id 8", show);

        Game.Do("drop 101");
        // Toy 101 pays its 5 coins after a delay, so frames run (at most 3 s) until the +5 tip
        // appears: 100 + 5 = 105.
        EngineHost.RunUntil(() => Commands.Show().Contains("\"+5\""), 3);
        show = Commands.Show();
        Assert.Equal(105, account.Coin);
        Assert.Contains("top/myCoin: \"105\"", show);
        Assert.Contains("TipFly(Clone)/Text: \"+5\"", show);
        Assert.Contains("window WinRedPak", show);

        // Toy 102 opens both the random box and the turntable.
        show = Game.Do("drop 102");
        Assert.Contains("window WinRandBox", show);
        Assert.Contains("window TurnTableView", show);
    }

    [Fact]
    public void Toy_on_show_turns_when_dragged_and_closing_offers_the_power_card_again()
    {
        Game.Boot();
        Game.Do("call SignView CloseWin", "drop 3");
        // The pattern only needs a turn whose first digit is 1 to 9, so any nonzero turn from the
        // drag passes.
        Assert.Matches("toy on show: id 3, turned [1-9]", Game.Do("drag 200"));
        // With the power set, closing the toy view offers the power card again, with its double
        // button enabled.
        NetModel.Instance.IsPOWER = 1;
        string show = Game.Do("call ShowToyView CloseWin");
        Assert.DoesNotContain("window ShowToyView", show);
        Assert.Contains("window PropView", show);
        Assert.Contains("btn_getDouble [button enabled]", show);
    }

    [Fact]
    public void Random_box_opens_to_the_power_card_and_watching_credits_coins()
    {
        var account = Game.Boot();
        Game.Do("call SignView CloseWin", "drop 102");
        UnityEngine.Random.InitState(0); // draws 146: the power card
        string show = Game.Do("call WinRandBox OpenBox");
        Assert.DoesNotContain("window WinRandBox", show);
        Assert.Contains("PropView/txt_dec: \"有了这个，没有东西能逃离我的掌心\"", show);

        // Opening closes the box window, so each new box needs its own drop 102.
        Game.Do("call PropView ContinueButton", "drop 102");
        UnityEngine.Random.InitState(1); // draws 50, then slot 0: the white doll, id 1
        Assert.Contains("toy on show: id 1", Game.Do("call WinRandBox OpenBox"));
        Assert.Equal("1", account.HandBook[1].count);

        // Watching instead of opening pays 20 coins: 100 + 20 = 120.
        show = Game.Do("call ShowToyView CloseWin", "drop 102", "call WinRandBox WatchJlGetCoin");
        Assert.Equal(120, account.Coin);
        Assert.Contains("top/myCoin: \"120\"", show);
        Assert.DoesNotContain("window WinRandBox", show);
    }

    [Fact]
    public void Power_card_sets_the_power_and_switches_the_catch_button()
    {
        Game.Boot();
        Game.Do("call SignView CloseWin");
        // The argument picks the card: with 1, btnGet sets IsPOWER to 1 and swaps the catch sprite
        // to main_button_1; with 2, btnGetTwice sets it to 2.
        PopControl.Instance.ShowWindowByName(PopModel.PropView, null, new object[] { "1" });
        string show = Game.Do("call PropView btnGet");
        Assert.Equal(1, NetModel.Instance.IsPOWER);
        Assert.Contains("btnCatch (image fill=1.00 sprite=main_button_1)", show);
        Assert.DoesNotContain("window PropView", show);

        PopControl.Instance.ShowWindowByName(PopModel.PropView, null, new object[] { "2" });
        Assert.Contains("PropView/txt_dec: \"厉害吧，还能再用一次，强烈推荐！\"", Commands.Show());
        Game.Do("call PropView btnGetTwice");
        Assert.Equal(2, NetModel.Instance.IsPOWER);
        PopControl.Instance.ShowWindowByName(PopModel.PropView, null, new object[] { "2" });
        // ContinueButton closes the card window without taking the card.
        Assert.DoesNotContain("window PropView", Game.Do("call PropView ContinueButton"));
    }

    [Fact]
    public void Finished_tasks_slide_in_with_their_detail_and_the_envelope_claims_on_close()
    {
        var account = Game.NewAccount();
        account.DayTasks[0].status = "1";
        account.DayTasks[1].status = "1";
        Game.Boot(account);
        Game.Do("call SignView CloseWin");
        // The two tasks set to status 1 come back from reFreshTask as their ids, in list order.
        Assert.Equal(new List<string> { "2714", "2715" }, TaskControl.Instance.reFreshTask());
        TaskControl.Instance.ShowTaskAnimate();
        Assert.Contains("taskNode/task_title: \"抓取5只娃娃\"", Commands.Show());

        // Frames run until the slid-in task node is gone; by then the award and envelope windows
        // are up.
        EngineHost.RunUntil(() => Game.Node("taskNode") == null, 3);
        string show = Commands.Show();
        Assert.DoesNotContain("task_title", show);
        Assert.Contains("RewardView/showText: \"游戏币+50\"", show);
        Assert.Contains("window WinRedPak", show);

        // Closing the envelope claims it: status 2 both on the server and in the game's copy, with
        // Redcount at 0.3 afterwards.
        Game.Do("call WinRedPak CloseWin");
        Assert.Equal("2", account.DayTasks[1].status);
        Assert.Equal("2", GetDayTaskList.Instance.data[1].status);
        Assert.Equal(0.3m, account.Redcount);
    }

    [Fact]
    public void A_caught_doll_moves_its_grade_task_on_until_it_finishes()
    {
        var account = Game.NewAccount();
        // Starting at 4 passes, one more caught doll (toy 2) brings the count to 5 and finishes
        // the task (status 1) on both sides, while the first daily task counts the same doll.
        account.DayTasks[2].pass_count = "4";
        Game.Boot(account);
        Game.Do("call SignView CloseWin", "drop 2");
        Assert.Equal("5", account.DayTasks[2].pass_count);
        Assert.Equal("1", account.DayTasks[2].status);
        Assert.Equal("1", GetDayTaskList.Instance.data[2].status);
        Assert.Equal("1", account.DayTasks[0].pass_count);
        Assert.Equal("1", GetDayTaskList.Instance.data[0].pass_count);
    }

    [Fact]
    public void Withdrawal_lists_the_amounts_colours_the_chosen_tier_and_asks_for_the_wechat_login()
    {
        var account = Game.NewAccount();
        // With six signed days, the first tier shows the img_di mark and the third does not.
        account.SignedDays = 6;
        Game.Boot(account);
        string show = Game.Do("call SignView CloseWin", "call mainUI showRmbView");
        Assert.Contains("item_1/item_money: \"0.3元\"", show);
        Assert.Contains("item_1/img_di", show);
        Assert.Contains("item_3/item_money: \"1元\"", show);
        Assert.DoesNotContain("item_3/img_di", show);

        // InitItem 2 picks the third tier (index 2): its amount turns white while the first tier
        // keeps its other colour, and that tier's conditions fill the task rows.
        show = Game.Do("call WinRMB InitItem 2");
        Assert.Contains("item_3/item_money: \"1元\" RGBA(1.000, 1.000, 1.000, 1.000)", show);
        Assert.Contains("item_1/item_money: \"0.3元\" RGBA(0.992, 0.376, 0.161, 1.000)", show);
        Assert.Contains("mession_1/mess_title: \"提现需要连续签到 <color=#FD6029>10天</color>\"", show);
        Assert.Contains("mession_2/mess_title: \"获取15只娃娃(含5只稀有及以上)\"", show);
        Assert.Contains("mession_3/progess: \"0/5\"", show);
        Assert.Contains("btn_tixian [button enabled]", show);
        // The Android stub prints each call; GetStatic of instance gives an object whose path ends
        // in MainActivity.instance, and calling wechatLogin with no arguments prints that path
        // with an empty "()".
        Assert.Contains("MainActivity.instance.wechatLogin()", Game.Printed("call WinRMB TixianClick"));
    }

    [Fact]
    public void Online_envelope_waits_for_the_countdown_then_opens_and_restarts_it()
    {
        Game.Boot();
        // While the countdown is still running, the online button only floats a tip.
        string show = Game.Do("call SignView CloseWin", "call mainUI BtnOnline");
        Assert.Contains("TipFly(Clone)/Text: \"未到领取时间\"", show);
        Assert.DoesNotContain("window WinRedPak", show);

        // Forcing the countdown to 0 lets the button open the envelope, count one opening, and
        // save the countdown restarted at 60.
        NetModel.Instance.Online_timecount = 0;
        show = Game.Do("call mainUI BtnOnline");
        Assert.Contains("window WinRedPak", show);
        Assert.Equal(1, PlayerPrefs.GetInt("online_count"));
        Assert.Equal(60, PlayerPrefs.GetInt("online_timecount"));
    }

    [Fact]
    public void Windows_open_wait_while_open_come_back_after_close_and_tip_text_floats_up()
    {
        Game.Boot();
        PopControl.Instance.ShowWindowByName(PopModel.SignView);
        // Asking for SignView while it is already open must not show it twice; after the close,
        // the waiting request shows it again.
        Assert.Single(Commands.Show().Split('\n'), l => l == "window SignView");
        Game.Do("call SignView CloseWin");
        Assert.Contains("window SignView", Commands.Show());
        PopControl.Instance.ShowPager(PopModel.WinGetRed);
        Assert.NotNull(Game.Node("WinGetRed"));
        PopControl.Instance.HidePager(PopModel.WinGetRed);
        Assert.Null(Game.Node("WinGetRed"));
        // The second close leaves no window waiting, and no Viewer node remains.
        Game.Do("call SignView CloseWin");
        Assert.Null(Game.Node("Viewer"));

        // The tip rises over 0.4 s and hides itself within 2 s more.
        PopControl.Instance.TipFly("hello");
        GameObject tip = Game.Node("TipFly(Clone)");
        float start = tip.transform.position.y;
        EngineHost.RunFor(0.4f);
        Assert.True(tip.transform.position.y > start);
        Assert.True(EngineHost.RunUntil(() => !tip.activeSelf, 2));
    }

    [Fact]
    public void Sounds_play_by_name_on_two_effect_sources_and_stopping_turns_them_off()
    {
        Game.Boot();
        EngineHost.RunFor(0.6f);
        // coin and task go to the two effect sources in turn.
        AudioController.Instance.PlayAudioByName(AudioTags.coin);
        AudioController.Instance.PlayAudioByName(AudioTags.task);
        string show = Commands.Show();
        Assert.Contains("audio audioSource_audio: coin", show);
        Assert.Contains("audio audioSource_audio1: task", show);

        // After StopSource, a played effect shows on neither source.
        AudioController.Instance.StopSource();
        AudioController.Instance.PlayAudioByName(AudioTags.coin);
        Assert.DoesNotContain("audio audioSource_audio", Commands.Show());
        Assert.Null(Resources.Load<AudioClip>("Sounds/none"));

        // A name with no file plays no music; after StopMusic, even Bgm stays silent.
        AudioController.Instance.PlayMusicByName("none");
        Assert.DoesNotContain("audioSource_music", Commands.Show());
        AudioController.Instance.StopMusic();
        AudioController.Instance.PlayMusicByName(AudioTags.Bgm);
        Assert.DoesNotContain("audioSource_music", Commands.Show());
    }

    [Fact]
    public void Controls_swap_sides_and_back_and_the_catch_button_follows_the_power()
    {
        Game.Boot();
        // figerTouch mirrors the controls: figer moves from -200 to 200 while the catch button and
        // rocker swap sides, and a second touch brings figer back.
        Game.Do("call mainUI figerTouch");
        Assert.Equal(200, Game.Node("figer").transform.localPosition.x);
        Assert.Equal(-300, Game.Node("btnCatch").transform.localPosition.x);
        Assert.Equal(300, Game.Node("rockerBg").transform.localPosition.x);
        Game.Do("call mainUI figerTouch");
        Assert.Equal(-200, Game.Node("figer").transform.localPosition.x);

        // Turning the power UI on and then off leaves the catch button on its plain sprite.
        MainControl.Instance.ShowPowerUi(true);
        MainControl.Instance.ShowPowerUi(false);
        Assert.Contains("btnCatch (image fill=1.00 sprite=main_button)", Commands.Show());
    }

    [Fact]
    public void Android_messages_ask_for_a_toast_fly_coins_or_log()
    {
        Game.Boot();
        // getAdstate 0 asks Android for a toast, which the stub prints; 2 flies nothing, and 1
        // flies ten coins.
        Assert.Contains("showToast(播放中断或者失败，无法获得奖励)", Game.Printed("call AndroidCallUnityObject getAdstate 0"));
        Game.Do("call AndroidCallUnityObject getAdstate 2");
        Assert.Equal(0, Game.Count("coin(Clone)"));
        Game.Do("call AndroidCallUnityObject getAdstate 1");
        Assert.Equal(10, Game.Count("coin(Clone)"));
        Assert.Contains("wwwxxxx绑定成功", Game.Printed("call UnityAndroidConnect bindWXSuccess"));
    }

    [Fact]
    public void Camera_follows_the_claw_across_at_a_fixed_height()
    {
        Game.Boot();
        // The claw moves to x 10, y 3; after 2 s the camera x must be near 10 while its y stays
        // 10, so the camera follows only sideways.
        Game.Node("zhua").transform.position = new Vector3(10, 3, 0);
        EngineHost.RunFor(2);
        Vector3 camera = Game.Node("Main Camera").transform.position;
        Assert.InRange(camera.x, 9, 10);
        Assert.Equal(10, camera.y, 2);
    }

    [Fact]
    public void Object_pool_reuses_inactive_objects_collects_them_and_clears()
    {
        Game.Boot();
        ObjectPool pool = ObjectPool.Instance;
        GameObject prefab = Game.Find<coinView>().coinPrefab;
        GameObject first = pool.CreateObject("k", prefab, Vector3.zero, Quaternion.identity);
        // A collected object is reused under the same key and moved to the new position.
        pool.CollectObject(first);
        Assert.Same(first, pool.CreateObject("k", prefab, new Vector3(1, 0, 0), Quaternion.identity));
        Assert.Equal(1, first.transform.position.x);
        // While the first object is active again, the same key gives a new copy.
        GameObject second = pool.CreateObject("k", prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(first, second);
        // A delayed collect keeps the object active until 0.3 s of frames have run.
        pool.CollectObject(second, 0.3f);
        Assert.True(second.activeSelf);
        EngineHost.RunFor(0.5f);
        Assert.False(second.activeSelf);
        // Clear and ClearAll destroy the pooled objects, which then compare equal to null through
        // the engine's Object equality.
        pool.Clear("k");
        Assert.True(first == null && second == null);
        GameObject other = pool.CreateObject("x", prefab, Vector3.zero, Quaternion.identity);
        pool.ClearAll();
        Assert.True(other == null);

        GameObject toy = UnityEngine.Object.Instantiate(prefab), stranger = UnityEngine.Object.Instantiate(prefab);
        pool.addToy(toy);
        // destoryToy destroys only objects handed to addToy; the stranger survives.
        pool.destoryToy(toy);
        pool.destoryToy(stranger);
        Assert.True(toy == null && stranger != null);
    }

    [Fact]
    public void Coins_fly_with_their_sound_and_red_packets_burst_to_the_money_label()
    {
        Game.Boot();
        EngineHost.RunFor(0.6f);
        // Three coins and two red packets are cloned and the coin sound plays; all the clones must
        // be gone within 2 s.
        CoinControl.Instance.ShowFlyCoin(3);
        CoinControl.Instance.BoombTored(2);
        Assert.Contains("audio audioSource_audio: coin", Commands.Show());
        Assert.Equal(3, Game.Count("coin(Clone)"));
        Assert.Equal(2, Game.Count("red(Clone)"));
        Assert.True(EngineHost.RunUntil(() => Game.Count("coin(Clone)") + Game.Count("red(Clone)") == 0, 2));
    }

    [Fact]
    public void Request_helpers_get_post_download_and_upload()
    {
        // Only Reset is needed, because the request helpers need no scene; RunUntilIdle runs the
        // frames in which finished requests complete on the main thread.
        Game.Reset();
        var r = new Dictionary<string, object>();
        MyUnityWebRequest web = MyUnityWebRequest.Instance;
        string file = Path.GetTempFileName();
        web.myGet(Web.Url + "echo", new Dictionary<string, string> { { "a", "1" } }, (ok, text) => r["myGet"] = text);
        web.myPost(Web.Url + "echo", new Dictionary<string, string> { { "b", "2" } }, (ok, text) => r["myPost"] = text);
        web.Get(Web.Url + "echo", uwr => r["Get"] = uwr.downloadHandler.text);
        web.DownloadFile(Web.Url + "png", file, uwr => r["DownloadFile"] = File.ReadAllBytes(file).Length);
        web.GetTexture(Web.Url + "png", texture => r["GetTexture"] = texture.width);
        web.GetAssetBundle(Web.Url + "png", bundle => r["GetAssetBundle"] = bundle != null);
        web.GetAudioClip(Web.Url + "wav", clip => r["GetAudioClip"] = clip.length);
        web.Post(Web.Url + "echo", new List<UnityEngine.Networking.IMultipartFormSection> { new UnityEngine.Networking.MultipartFormDataSection("c", "3") }, uwr => r["Post"] = uwr.downloadHandler.text);
        web.UploadByPut(Web.Url + "echo", System.Text.Encoding.UTF8.GetBytes("body"), ok => r["UploadByPut"] = ok);
        EngineHost.RunUntilIdle();
        // The echo server answers with method, query and body joined by spaces: myGet puts the
        // fields in the query (?a=1&) with an empty body, while myPost puts them in the body with
        // an empty query.
        Assert.Equal("GET ?a=1& ", r["myGet"]);
        Assert.Equal("POST  b=2", r["myPost"]);
        Assert.Equal("GET  ", r["Get"]);
        // The handler stored an int, so it is unboxed as int before being widened to compare with
        // the file length.
        Assert.Equal(new FileInfo(AppContext.BaseDirectory + "Resources/texture/hallmain/main_button.png").Length, (long)(int)r["DownloadFile"]);
        // Width 1 is what that PNG's header holds, and 0.5 s is the WAV's data size over its byte
        // rate, both read by the stubs.
        Assert.Equal(1, r["GetTexture"]);
        Assert.Equal(true, r["GetAssetBundle"]);
        Assert.Equal(0.5f, r["GetAudioClip"]);
        // Line breaks in the multipart body are flattened so that one pattern can find the part
        // name c followed by its value 3.
        Assert.Matches("^POST  .*name=c.*3", ((string)r["Post"]).Replace("\r\n", " "));
        Assert.Equal(true, r["UploadByPut"]);
    }

    [Fact]
    public void Reload_signs_in_again_refreshes_the_data_and_reads_the_server_time()
    {
        var account = Game.Boot();
        string token = NetModel.Instance.Token;
        Game.Do("call SignView CloseWin");
        // The coins are changed on the server behind the game's back, so seeing 999 on the label
        // proves the reload fetched the data again.
        account.Coin = 999;
        string show = Game.Do("call mainUI MainGeWxToken");
        Assert.NotEqual(token, NetModel.Instance.Token);
        Assert.Contains("top/myCoin: \"999\"", show);
        Assert.Contains("window SignView", show);

        // The server time must lie within 5 s of this machine's clock.
        long now = DateTimeOffset.Now.ToUnixTimeSeconds();
        Game.Do("call mainUI MainGetServerTime");
        Assert.InRange(long.Parse(SeverTimeData.Instance.data), now - 5, now + 5);
        // Clearing the value, then reopening on the same device, proves the loading scene's own
        // server-time call fills it again.
        SeverTimeData.Instance.data = null;
        Game.Open(account.Device);
        NetModel.Instance.ConnectionTimes = -100;
        EngineHost.RunUntilIdle();
        Game.Do("call loading MainGetServerTime");
        Assert.InRange(long.Parse(SeverTimeData.Instance.data), now - 5, now + 5);
    }
}
