/*
 * Shows a reward popup whose contents come from the args array passed to Init: element 0 is a
 * reward-type key and element 1 is the amount. Init stores the arguments, plays the award sound
 * and fills in the icon and text. The claim button goes through touchGet, which for coin-type keys
 * posts the amount to the server via GetCoin and, on success, adds it to the cached coin balance.
 * CloseWin runs the caller's first callback before asking PopControl to close this window.
 */
using Assets.script.network;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励弹窗
/// </summary>
public class RewardView : BasePop
{
    public GameObject img_sprite;
    
    public  Text showText;

    private System.Action[] callback_self;
    private System.Object[] args_self;
    private string pagername_self;

    public GameObject btnGet;
    
    public GameObject btnGetDouble;

    public Sprite coin;
    public Sprite legend_doll;
    public Sprite shen_doll;

    public override void Init(System.Action[] callbackArr = null, System.Object[] args = null, string pagername = null)
    {
        
        AudioController.Instance.PlayAudioByName(AudioTags.award, 1f);
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        ShowReward();
    }
    
    //展示奖励
    void ShowReward()
    {
        
        // A case matches only when args_self[0] is a string equal to its key; any other key leaves
        // the prefab's icon and text unchanged. "coin", "1" and "legend_doll" all show the coin
        // sprite with the amount, while "2" and "red" only log.
        switch (args_self[0])
        {
            case "coin" :
                img_sprite.GetComponent<Image>().sprite = coin;
                showText.text ="游戏币+"+ args_self[1];

                break;
            case "1":
                img_sprite.GetComponent<Image>().sprite = coin;
                showText.text ="游戏币+"+ args_self[1];

                break;
            case "2":


                Debug.Log("五福红包");

                break;
            case "red":


                Debug.Log("五福红包");

                break;
            case "legend_doll":
                //传奇娃娃
                img_sprite.GetComponent<Image>().sprite = coin;
                showText.text ="游戏币+"+ args_self[1];
                break;
           
        }
    }


    /// <summary>
    /// 领取金币
    /// </summary>
    public void GetCoin()
    {

        int coinnum;
        // If the amount does not parse as an int, TryParse leaves coinnum at 0, and the request is
        // still sent.
        int.TryParse(args_self[1].ToString(), out coinnum);

   


        NetControl.Instance.UpdataUserInfo("coin", coinnum, true,

            (bool isOver, string data) =>
            {
                if (!isOver) return;
                Basedata _data = JsonConvert.DeserializeObject<Basedata>(data);
              
                int code = int.Parse(_data.code);
                if (code == 1)
                {
                    //赋值
                    GetUserInfo.Instance.data.coin = (int.Parse(GetUserInfo.Instance.data.coin) + coinnum) + "";


                    CloseWin();
                    // The fly-coin effect is given 10 whatever amount was claimed.
                    CoinControl.Instance.ShowFlyCoin(10);

                    updateContorl.Instance.UpdateUserInfo();
                    Debug.Log("需要更新数据");

                }
                else
                {
                    Debug.Log("UpdataUserInfo数据出错");
                }

            }
        );


    }


    public void GetRed()
    {


    }


    public void touchGet()
    {
       

        // Only "coin" and "1" send a request; every key, including unmatched ones, reaches
        // CloseWin below.
        switch (args_self[0])
        {
            case "coin" :
                GetCoin();

                break;

            case "1":

                GetCoin();

                break;

            case "2":

                break;


            case "red":

                break;
            case "legend_doll":
                break;

        }

        CloseWin();
    }
    public void touchGetDouble()
    {
        

    }

    public void CloseWin()
    {
        if (callback_self != null && callback_self.Length > 0)
        {
            // Only the first callback is invoked.
            callback_self[0]();
        }

        PopControl.Instance.CloseWindowByName(PopModel.RewardView);

  
    }
}
