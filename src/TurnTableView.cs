/*
 * Drives a lucky-draw wheel with a start button and a second-draw button. Each press requests a
 * result from the server and maps the returned item type to a wheel segment. It then spins the
 * wheel image to that segment with DOTween while the pointer wobbles. When the spin ends it shows
 * the matching reward: a coin popup, a red-packet window or a randomly chosen doll. The first draw
 * swaps the start button for the again button, and the second draw closes the window before
 * showing its reward.
 */
using Assets.script.network;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// 转盘弹窗
/// </summary>
public class TurnTableView : BasePop
{
    public GameObject[] prefabWa;

    public GameObject posToy;

    public GameObject img_turn;
    
    public GameObject img_pos;

    public GameObject btn_Start;
    
    public GameObject btn_Again;

    private int TurnIndex;

    private bool isSecond;
    private Action[] callback_self;
    private object[] args_self;
    private string pagername_self;

    /// <summary>
    /// Cleared when a draw starts. ChangeCanTouch sets it again after a failed request, a
    /// non-success code or the end of the spin. CloseWin refuses to close while it is false.
    /// </summary>
    private bool isCanTouch = true;

    private void Start()
    {



    }

    public override void Init(Action[] callbackArr = null, object[] args = null, string pagername = null)
    {

        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;

        // Resets the draw state each time the popup opens, so the start button shows first.
        TurnIndex = 0;
        isSecond = false;

        isCanTouch = true;

        btn_Start.SetActive(true);
        btn_Again.SetActive(false);
    }

    void ChangeCanTouch()
    {
        isCanTouch = true;
    }



    public void btnStart()
    {
        // Ignores presses while a request or spin is still running.
        if (isCanTouch)
        {
            isCanTouch = false;
        }
        else
        {
            Debug.Log("正在抽奖中");
            return;
        }


        NetControl.Instance.GetLuckDraw(true,

      (bool isOver, string data) =>
      {

          if (isOver)
          {
              GetLuckDrawResult _data = JsonConvert.DeserializeObject<GetLuckDrawResult>(data);
              int code = int.Parse(_data.code);
              if (code == 1)
              {

                  GetLuckDrawResult.Instance.msg = _data.msg;
                  GetLuckDrawResult.Instance.code = _data.code;
                  GetLuckDrawResult.Instance.data = _data.data;



                  //item_type影响指针位置
                  string[] arr1 = { "coin", "red", "rare_doll", "red", "coin", "red", "epic_doll", "red" };

                  // The eight entries are the wheel segments in order, 45 degrees apart. IndexOf
                  // returns the first match, so "coin" lands on segment 0 and "red" on segment 1;
                  // a type not in the list stays at 0.
                  int index = 0;
                  if (arr1.Contains(GetLuckDrawResult.Instance.data.item_type))
                  {
                      index = arr1.ToList().IndexOf(GetLuckDrawResult.Instance.data.item_type);
                  }


                  Debug.Log("-------456654456-----" + GetLuckDrawResult.Instance.data.item_type);

                  TurnIndex = 7 - index;

                  Sequence sequence = DOTween.Sequence();
                  // The pointer swings to -20 degrees and back every 0.15 s, repeating until the
                  // sequence is killed when the spin completes.
                  sequence.Append(img_pos.transform.DORotate(new Vector3(0, 0, -20), 0.15f).SetEase(Ease.InOutQuad));
                  sequence.SetLoops(-1, LoopType.Yoyo);


                  //音效
                  AudioController.Instance.PlayAudioByName(AudioTags.spinWheel, 1f);
                  // The target angle is 22.5 plus 45 per segment plus five full turns, reached
                  // over 4.5 s; for "rare_doll" (index 2) that is 22.5 + 90 + 1800 = 1912.5
                  // degrees. FastBeyond360 keeps the extra full turns instead of the shortest
                  // path.
                  img_turn.transform.DORotate(new Vector3(0, 0, 22.5f + index * 45 + 360 * 5), 4.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).OnComplete(() =>
                  {

                      ChangeCanTouch();


                      // Puts the pointer back to its rest angle before the wobble loop is killed.
                      img_pos.transform.localEulerAngles = new Vector3(0, 0, 0);
                      sequence.Kill();


                      //第二次
                      btn_Start.SetActive(false);
                      btn_Again.SetActive(true);

                      // Reads the result from the shared singleton filled when the reply arrived.
                      showReward(GetLuckDrawResult.Instance.data.item_type, GetLuckDrawResult.Instance.data.num);

                  });

              }
              else
              {
                  Debug.Log("GetWxTokenInfo数据出错");
                  // Re-enables input so the player can try again after an error code.
                  ChangeCanTouch();

              }

          }
          else
          {
              ChangeCanTouch();
          }
      });







    }

    /// <summary>
    /// 抽到娃娃展示动画
    /// </summary>
    private void showBoxToy(int intNum, int id)
    {

        // id is a zero-based handbook index; UpdateToy takes it one-based.
        UpdateToy((id + 1) + "");

        GameObject wawa = Instantiate(prefabWa[intNum]);
        wawa.GetComponent<toy>().init(id, 1);
        wawa.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        wawa.gameObject.transform.SetPositionAndRotation(posToy.transform.position, posToy.transform.rotation);

        PopControl.Instance.ShowToy(wawa.gameObject, GetHandBookInfo.Instance.data[id].name);
    }

    /// <summary>
    /// 更新娃娃的被抽中个数和状态
    /// </summary>
    private void UpdateToy(string id)
    {


        NetControl.Instance.UpdataMapCount(true, id, "1",

            (bool isOver, string data) =>
            {
                if (isOver)
                {
                    Basedata _data = JsonConvert.DeserializeObject<Basedata>(data);
                    int code = int.Parse(_data.code);
                    if (code == 1)
                    {
                        //赋值
                        GetHandBookInfo.Instance.data[int.Parse(id) - 1].count = (int.Parse(GetHandBookInfo.Instance.data[int.Parse(id) - 1].count) + 1) + "";
                        GetHandBookInfo.Instance.data[int.Parse(id) - 1].status = "1";

                        TaskControl.Instance.UpdateTaskByToyId(int.Parse(id) - 1);
                    }
                    else
                    {
                        Debug.Log("HandBookInfo_Data数据出错");
                    }
                }

            }

        );


    }



    void showReward(string type, string num)
    {
        // One random value from 0 to 7 picks both the doll prefab and its id, so prefabWa needs
        // eight entries.
        int index = UnityEngine.Random.Range(0, 8);

        switch (type)
        {
            case "coin":

                // Passes the type and amount in the order RewardView reads them.
                PopControl.Instance.ShowWindowByName(PopModel.RewardView, null, new object[] { type, num });

                break;
            case "rare_doll":


                // Rare dolls use ids 5k + 1; index 3 gives prefab 3 and id 16.
                int[] arr = { 1, 6, 11, 16, 21, 26, 31, 36 };

                showBoxToy(index, arr[index]);
                break;
            case "red":

                PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);

                break;

            case "epic_doll":
                Debug.Log("转盘");
                // Epic dolls use ids 5k + 2; index 3 gives id 17.
                int[] arr1 = { 2, 7, 12, 17, 22, 27, 32, 37 };

                showBoxToy(index, arr1[index]);
                break;


        }

    }


    //再次抽奖
    public void btnTouchAgain()
    {
        //再次抽奖处理

        if (isCanTouch)
        {
            isCanTouch = false;
        }
        else
        {
            Debug.Log("正在抽奖中");
            return;
        }
        NetControl.Instance.GetLuckDraw(true,

(bool isOver, string data) =>
{

    if (isOver)
    {
        GetLuckDrawResult _data = JsonConvert.DeserializeObject<GetLuckDrawResult>(data);
        int code = int.Parse(_data.code);
        if (code == 1)
        {

            GetLuckDrawResult.Instance.msg = _data.msg;
            GetLuckDrawResult.Instance.code = _data.code;
            GetLuckDrawResult.Instance.data = _data.data;



            //item_type影响指针位置
            string[] arr1 = { "coin", "red", "rare_doll", "red", "coin", "red", "epic_doll", "red" };

            int index = 0;
            if (arr1.Contains(GetLuckDrawResult.Instance.data.item_type))
            {
                index = arr1.ToList().IndexOf(GetLuckDrawResult.Instance.data.item_type);
            }

            Sequence sequence = DOTween.Sequence();
            sequence.Append(img_pos.transform.DORotate(new Vector3(0, 0, -20), 0.15f).SetEase(Ease.InOutQuad));
            sequence.SetLoops(-1, LoopType.Yoyo);


            //音效
            AudioController.Instance.PlayAudioByName(AudioTags.spinWheel, 1f);

            Debug.Log("-------456654456-----" + GetLuckDrawResult.Instance.data.item_type);


            img_turn.transform.DORotate(new Vector3(0, 0, 22.5f + index * 45 + 360 * 5), 4.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).OnComplete(() =>
            {




                img_pos.transform.localEulerAngles = new Vector3(0, 0, 0);
                sequence.Kill();
                // Must run before CloseWin, or the guard in CloseWin would keep the window open.
                ChangeCanTouch();

                // The window is asked to close before the reward is shown, so the second draw's
                // reward appears without this popup.
                CloseWin();
                showReward(GetLuckDrawResult.Instance.data.item_type, GetLuckDrawResult.Instance.data.num);

            });

        }
        else
        {
            Debug.Log("GetWxTokenInfo数据出错");
            ChangeCanTouch();

        }

    }
    else
    {
        ChangeCanTouch();
    }
});

    }



    public void CloseWin()
    {
        
        // Closing is refused mid-draw, which also keeps the callback from running early.
        if (!isCanTouch) {
            Debug.Log("正在抽奖中");
            return;
        }



        if (callback_self != null && callback_self.Length > 0)
        {
            // Only the first callback is invoked.
            callback_self[0]();
        }

         
        
        PopControl.Instance.CloseWindowByName(PopModel.TurnTableView);


    }
}
