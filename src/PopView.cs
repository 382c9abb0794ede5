/*
 * Owns every popup window. Init registers the view with PopControl, hides the windows and fills
 * childMap. ShowWindowByName activates a window, records it in openMap and shows the shared Viewer
 * backdrop, but a request for a window that is already open is pushed onto waitWindow instead.
 * CloseWindowByName hides the window, hides Viewer once none remain, and replays the most recently
 * queued request, so queued calls run last-in, first-out. TipFly shows pooled text tips that rise
 * and then hide themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopView : MonoBehaviour
{
    private PopControl popControl;
    private PopModel popModel;

    /// <summary>
    /// Shared backdrop, kept active while openMap is non-empty.
    /// </summary>
    public GameObject Viewer;
    public GameObject AddCoinView;
    public GameObject RewardView;
    public GameObject PropView;
    public GameObject TurnTableView;
    public GameObject SignView;
    public GameObject HandBookView;
    public GameObject WinRedPak;
    public GameObject WinGetRed;
    public GameObject WinRandBox;
    public GameObject ShowToyView;
    public GameObject WinRMB;
    public Canvas canvas;
    public GameObject TipFlyView;
    public GameObject TipFlyPrefab;
    
    //弹出窗口列表
    private  List<GameObject> openMap = new List<GameObject>();
    //等待弹出窗口列表
    private Stack<WaitWindow> waitWindow = new Stack<WaitWindow>();

    /// <summary>
    /// Pool for the fly tips; the only key used here is "tip".
    /// </summary>
    ObjectPool pool = new ObjectPool();

    /// <summary>
    /// Must run before any show or close call, because childMap is filled only by InitPop through
    /// createPanel.
    /// </summary>
    public void Init()
    {
        popControl = PopControl.Instance;
        popModel = PopModel.Instance;
        popControl.Init(this);
        InitPop();
    }

    public void TipFly(string text)
    {
        GameObject tipf = pool.CreateObject("tip",TipFlyPrefab, TipFlyView.transform.position, Quaternion.identity);
        
        tipf.transform.Find("Text").GetComponent<Text>().text = text;

        
        // Setting parent this way keeps the world position chosen above.
        tipf.transform.parent = canvas.transform;

        // With From(true) the tween is relative: the tip starts 150 units below its spawn point,
        // rises to it in 0.8 s, then deactivates so the pool can hand it out again.
        tipf.transform.DOMove(new Vector3(0, -150, 0), 0.8f, false).From(true).OnComplete(() =>
        {
            tipf.SetActive(false);
        });

    }
    
    //初始化弹窗
    public void InitPop()
    {
        // createWindow only deactivates and returns the same object, so each field keeps its scene
        // reference.
        RewardView = createWindow(this.RewardView);
        AddCoinView=createWindow(this.AddCoinView) ;
        PropView=createWindow(this.PropView) ;
        TurnTableView=createWindow(this.TurnTableView) ;
        SignView = createWindow(this.SignView);
        HandBookView=createWindow(this.HandBookView) ;
        WinRedPak = createWindow(this.WinRedPak);
        WinGetRed = createWindow(this.WinGetRed);
        WinRandBox = createWindow(this.WinRandBox);
        WinRMB = createWindow(this.WinRMB);
        createPanel();
        
    }

    private void createPanel()
    {
        childMap["TurnTableView"] = TurnTableView;
        childMap["SignView"] = SignView;
        childMap["HandBookView"] = HandBookView;
        childMap["PropView"] = PropView;
        childMap["RewardView"] = RewardView;
        childMap["AddCoinView"] = AddCoinView;
        childMap["WinRedPak"] = WinRedPak;
        childMap["WinGetRed"] = WinGetRed;
        childMap["WinRMB"] = WinRMB;
        childMap["WinRandBox"] = WinRandBox;
    }

    public bool GetToyActive()
    {
        return ShowToyView.activeSelf;
    }

    /// <summary>
    /// Inside this class, this nested type is the one the name WaitWindow refers to.
    /// </summary>
    private class WaitWindow
    {
        public string name;
        public Action[] callbackArr;
        public object[] args;
        public string pagername;
    }

    private Dictionary<string, GameObject> childMap = new Dictionary<string, GameObject>();



    public void ShowWindowByName(string name, Action[] callbackArr = null, object[] args = null, string pagername = null, bool showAnim = true)
    {
        Debug.Log("程序错误111");
        Debug.Log(name);
        Debug.Log(childMap);
        Debug.Log("程序错误111");

        Console.WriteLine("ShowWindowByName1---------", childMap, name);

        // A name missing from childMap throws KeyNotFoundException here; the null check only
        // catches a key stored with a null window.
        GameObject p = childMap[name];
        if (p == null)
        {
            Debug.Log("程序错误");
            return;
        }
        Debug.Log(openMap + "-----打开的弹窗");
        //如果窗口已打开
        if (openMap.IndexOf(p) != -1)
        {
            p.transform.SetAsLastSibling();
            WaitWindow s = new WaitWindow();
            s.name = name;
            s.args = args;
            s.pagername = pagername;
            s.callbackArr = callbackArr;
            waitWindow.Push(s);
            Debug.Log(waitWindow.Count);
            return;
        }
        
        openMap.Add(p);
        Viewer.SetActive(true);

        p.SetActive(true);
        if (showAnim)
        {
            p.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
            // Grows from 0.1 to full size over 0.3 s with an overshooting ease.
            p.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack);
        }
        else
        {
            p.transform.localScale = new Vector3(1f, 1f, 1f);
        }
       
        // The first sibling is drawn first, behind its siblings under the same parent.
        p.transform.SetAsFirstSibling();
        //把每个窗口可能会用到的程序都写到basepop里，然后窗口继承它
        p.GetComponent<BasePop>().Init(callbackArr, args, pagername);
    }

    public void getWaitPopView()
    {
        
        Debug.Log(waitWindow.Count);

    }

    public void ShowToy(GameObject toy,string tit)
    {
        ShowToyView.GetComponent<ShowToyView>().initToy(toy);
        ShowToyView.transform.Find("text_toy").GetComponent<Text>().text = tit;
        ShowToyView.SetActive(true);
    }


    
    // 通过名称关闭窗口
    public void CloseWindowByName(string name)
    {
        GameObject p = childMap[name];
        if (p == null)
        {
            Debug.Log("程序错误");
            return;
        }

        p.SetActive(false);
        p.transform.SetAsLastSibling();
        //关闭了一个窗口，移动到队尾

        openMap.Remove(p);

        if (openMap.Count == 0)
        {
            Viewer.SetActive(false);
        }

        // One queued request is replayed per close, with the opening animation on.
        if (waitWindow.Count >= 1)
        {
            WaitWindow p1 = waitWindow.Pop();
            ShowWindowByName(p1.name, p1.callbackArr, p1.args, p1.pagername);
        }

    }

    /// <summary>
    ///显示页卡 
    /// </summary>
    public void ShowPager(string name)
    {
        childMap[name].SetActive(true);
    }

    /// <summary>
    /// 隐藏页卡
    /// </summary>
    public void HidePager(string name)
    {
        childMap[name].SetActive(false);
    }

    /// <summary>
    /// 创建一个窗口，初始为设置隐藏
    /// </summary>
    private GameObject createWindow(GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }


}
