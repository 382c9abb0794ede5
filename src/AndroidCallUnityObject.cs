using UnityEngine;

public class AndroidCallUnityObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// Called from the Android side by method name. Tag "0" means the ad was cut off or failed and
    /// shows a toast. Tag "1" means it finished and flies coins. Any other tag does nothing.
    /// </summary>
    public  void getAdstate(string tag) {
        if (tag=="0")
        {
            //播放中断或者失败
            AndroidRequest.Instance.Call("showToast", new string[] { "播放中断或者失败，无法获得奖励" });
        }
        else if (tag == "1")
        {
            //看广告成功
            CoinControl.Instance.ShowFlyCoin(10);


        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
