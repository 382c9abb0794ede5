// The host's scenes, in place of Unity's scene files: the loading scene and "SampleScene", with the
// objects, child names and fields the scripts look up or are given. Sprites are blank.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registers both scene builders under the names later passed to EngineHost.LoadScene, such as
    /// loading in Program.Main.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("loading", BuildLoading);
        EngineHost.RegisterScene("SampleScene", BuildMain);
    }

    /// <summary>
    /// The loading script gets its image and title as siblings under the canvas, not as its own
    /// children.
    /// </summary>
    static void BuildLoading()
    {
        Transform canvas = Canvas("Canvas").transform;
        var load = Node("loading", canvas).AddComponent<loading>();
        load.loadImg = Image("loadImg", canvas);
        load.loadTitle = Label("loadTitle", canvas);
    }

    /// <summary>
    /// Builds the main scene and fills each script's fields with the objects it uses. Several views
    /// share the same toy prefabs and the same display point.
    /// </summary>
    static void BuildMain()
    {
        Canvas canvas = Canvas("Canvas");
        Transform c = canvas.transform;
        // Eight toy prefabs named wawa_1 to wawa_8, each with id i*5: wawa_1 is 0, wawa_3 is 10
        // and wawa_8 is 35.
        GameObject[] wa = Enumerable.Range(0, 8).Select(i => Toy("wawa_" + (i + 1), i * 5)).ToArray();
        // A single display point at y 5, given alike to the turntable, sign, handbook, box and
        // floor scripts.
        GameObject posToy = Node("posToy", null, 0, 5);

        var ui = Node("mainUI", c).AddComponent<mainUI>();
        ui.topUI = Node("top", c);
        ui.bottomUI = Node("bottom", c);
        ui.canvasM = canvas;
        ui.myCoin = Label("myCoin", ui.topUI.transform);
        ui.myMoney = Label("myMoney", ui.topUI.transform);
        ui.myRedShare = Label("myRedShare", ui.topUI.transform);
        ui.handbook = Button("handbook", ui.topUI.transform);
        // The finger, catch button and joystick background sit along x inside the bottom bar, at
        // -200, 300 and -300.
        ui.figer = Node("figer", ui.bottomUI.transform, -200);
        ui.btnCatch = Button("btnCatch", ui.bottomUI.transform, 300);
        // Only the catch button gets an Image, with a blank sprite named main_button.
        ui.btnCatch.AddComponent<Image>().sprite = Blank("main_button");
        ui.rockerBg = Node("rockerBg", ui.bottomUI.transform, -300);
        // mainUI's prefab list holds the eight toys, then coin_toy with id 101 and box_toy with id
        // 102, in that order.
        ui.prefabToy = wa.Concat(new[] { Toy("coin_toy", 101), Toy("box_toy", 102) }).ToArray();

        var audio = Node("AudioView", null).AddComponent<AudioView>();
        // Each AudioSource sits under AudioView and is stored in the AudioView field of the same
        // name. Only the music source loops.
        foreach (string source in new[] { "audioSource_audio", "audioSource_audio1", "audioSource_music" })
        {
            var s = Node(source, audio.transform).AddComponent<AudioSource>();
            s.loop = source.EndsWith("music");
            Set(audio, source, s);
        }
        ui.audioView = audio;

        GameObject popNode = Node("PopView", c);
        var pop = popNode.AddComponent<PopView>();
        ui.Popview_node = popNode;
        ui.PopView = pop;
        pop.canvas = canvas;
        // Viewer starts hidden and holds every popup window that Window makes below.
        pop.Viewer = Node("Viewer", popNode.transform);
        pop.Viewer.SetActive(false);
        pop.TipFlyView = Node("TipFlyView", popNode.transform, 0, 200);
        GameObject tip = Node("TipFly", null);
        Label("Text", tip.transform);
        // The fly-tip prefab carries a Text child named Text.
        pop.TipFlyPrefab = EngineHost.MakePrefab(tip);
        Transform v = pop.Viewer.transform;

        // Window makes each popup an inactive child of Viewer, stores its object in the PopView
        // field passed by out, and returns the script for wiring.
        var reward = Window<RewardView>("RewardView", v, out pop.RewardView);
        reward.img_sprite = Image("img_sprite", reward.transform);
        reward.showText = Label("showText", reward.transform);
        reward.btnGet = Button("btnGet", reward.transform);
        reward.btnGetDouble = Button("btnGetDouble", reward.transform);
        reward.coin = Blank("coin");
        reward.legend_doll = Blank("legend_doll");
        reward.shen_doll = Blank("shen_doll");

        // AddCoinView gets only its txt_dec label.
        Label("txt_dec", Window<AddCoinView>("AddCoinView", v, out pop.AddCoinView).transform);

        var prop = Window<PropView>("PropView", v, out pop.PropView);
        prop.img_sp = new[] { Blank("prop_1"), Blank("prop_2") };
        Image("img_tit", prop.transform);
        Label("txt_dec", prop.transform);
        Button("btn_use", prop.transform);
        Button("btn_getDouble", prop.transform);

        var turn = Window<TurnTableView>("TurnTableView", v, out pop.TurnTableView);
        turn.prefabWa = wa;
        turn.posToy = posToy;
        turn.img_turn = Image("img_turn", turn.transform);
        turn.img_pos = Image("img_pos", turn.transform);
        turn.btn_Start = Button("btn_Start", turn.transform);
        turn.btn_Again = Button("btn_Again", turn.transform);

        var sign = Window<SignView>("SignView", v, out pop.SignView);
        sign.prefabWa = wa;
        sign.posToy = posToy;
        // Seven day nodes, day_1 to day_7, each with hidden day_t and sign_already images.
        sign.dayList = Enumerable.Range(1, 7).Select(i =>
        {
            GameObject day = Node("day_" + i, sign.transform);
            Image("day_t", day.transform).SetActive(false);
            Image("sign_already", day.transform).SetActive(false);
            return day;
        }).ToArray();
        Button("btn_sign", sign.transform);

        var book = Window<HandBookView>("HandBookView", v, out pop.HandBookView);
        book.btnLast = Button("btnLast", book.transform);
        book.btnNext = Button("btnNext", book.transform);
        book.prefabWa = wa;
        book.posToy = posToy;
        // Two pages of four rows each, and each row has five imgbg nodes holding an img_ani
        // button, for forty buttons in all.
        foreach (string pager in new[] { "pager_1", "pager_2" })
        {
            Transform page = Node(pager, book.transform).transform;
            for (int item = 1; item <= 4; item++)
            {
                Transform row = Node("item_" + item, page).transform;
                for (int bg = 1; bg <= 5; bg++) Button("img_ani", Node("imgbg_" + bg, row).transform);
            }
        }
        Label("Text", Node("img_coin", book.transform).transform);

        Window<WinRedPak>("WinRedPak", v, out pop.WinRedPak);
        // WinGetRed is a plain node under Viewer with no script, made outside Window.
        pop.WinGetRed = Node("WinGetRed", v);

        var box = Window<WinRandBox>("WinRandBox", v, out pop.WinRandBox);
        box.prefabWa = wa;
        box.posToy = posToy;

        var rmb = Window<WinRMB>("WinRMB", v, out pop.WinRMB);
        rmb.Text_myRed = Label("Text_myRed", rmb.transform).gameObject;
        // Six reward items, each with two images and an item_money label.
        rmb.items = Enumerable.Range(1, 6).Select(i =>
        {
            GameObject item = Node("item_" + i, rmb.transform);
            Image("img_t", item.transform);
            Image("img_di", item.transform);
            Label("item_money", item.transform);
            return item;
        }).ToArray();
        // Three mission nodes. Only the first gets btn_tixian, only the first two get mess_title,
        // and all three get progess and img_progress.
        rmb.mession = Enumerable.Range(1, 3).Select(i => Node("mession_" + i, rmb.transform)).ToArray();
        Button("btn_tixian", rmb.mession[0].transform);
        rmb.mess_title = rmb.mession.Take(2).Select(m => Label("mess_title", m.transform)).ToArray();
        rmb.progess1 = rmb.mession.Select(m => Label("progess", m.transform)).ToArray();
        rmb.img_progress = rmb.mession.Select(m => Image("img_progress", m.transform)).ToArray();

        // ShowToyView hangs under PopView itself, not under Viewer, and starts hidden.
        pop.ShowToyView = Node("ShowToyView", popNode.transform);
        pop.ShowToyView.AddComponent<ShowToyView>();
        Label("text_toy", pop.ShowToyView.transform);
        pop.ShowToyView.SetActive(false);

        var task = Node("TaskView", c).AddComponent<TaskView>();
        // taskNode sits at y 300 and starts hidden, while taskNode2 and taskNode3 stay active.
        task.taskNode = Node("taskNode", task.transform, 0, 300);
        Label("task_title", task.taskNode.transform);
        task.taskNode.SetActive(false);
        task.taskNode2 = Node("taskNode2", task.transform);
        task.taskNode3 = Node("taskNode3", task.transform);

        var coins = Node("coinView", c).AddComponent<coinView>();
        coins.coinPrefab = EngineHost.MakePrefab(Node("coin", null));
        coins.coinPrefab.AddComponent<Image>().sprite = Blank("coin");
        coins.redPrefab = EngineHost.MakePrefab(Node("red", null));
        coins.redPrefab.AddComponent<Image>().sprite = Blank("red");
        // Coins fly to the coin label, and red envelopes fly to the money label.
        coins.coinTarget = ui.myCoin.gameObject;
        coins.redTarget = ui.myMoney.gameObject;

        // The floor sits at y -5 and gets an empty texture array.
        var floor = Node("floor", null, 0, -5).AddComponent<floorCollider>();
        floor.showToyView = pop.ShowToyView;
        floor.prefabWa = wa;
        floor.posToy = posToy;
        floor.ter1 = new Texture[0];

        GameObject claw = Node("zhua", null, 0, 8);
        var camera = Node("Main Camera", null, 0, 10);
        // Node placed the camera at (0, 10, 0), and it is then moved back to z -10. Its
        // mainCameraRay is given the claw node.
        camera.transform.localPosition = new Vector3(0, 10, -10);
        camera.AddComponent<mainCameraRay>().zhua = claw;

        Node("AndroidCallUnityObject", null).AddComponent<AndroidCallUnityObject>();
        Node("UnityAndroidConnect", null).AddComponent<UnityAndroidConnect>();
    }

    /// <summary>
    /// Parents with worldPositionStays false and then sets the local position, so z is always 0.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Canvas Canvas(string name) => Node(name, null).AddComponent<Canvas>();

    static GameObject Image(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    static Text Label(string name, Transform parent) => Node(name, parent).AddComponent<Text>();

    static GameObject Button(string name, Transform parent, float x = 0)
    {
        GameObject go = Node(name, parent, x);
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>
    /// The window is hidden before its component is added.
    /// </summary>
    static T Window<T>(string name, Transform viewer, out GameObject window) where T : Component
    {
        window = Node(name, viewer);
        window.SetActive(false);
        return window.AddComponent<T>();
    }

    /// <summary>
    /// A sprite that carries only a name.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    // A toy prefab: its id is a serialized field, as set in the editor.
    static GameObject Toy(string name, int id)
    {
        GameObject go = Node(name, null);
        Set(go.AddComponent<toy>(), "id", id);
        go.AddComponent<Rigidbody>();
        return EngineHost.MakePrefab(go);
    }

    /// <summary>
    /// Finds the instance field by name, public or not. A name that does not exist makes GetField
    /// return null, and SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
