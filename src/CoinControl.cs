/*
 * Plain singleton that forwards coin effects to a coinView. Init must run first, or the calls
 * throw NullReferenceException. ShowFlyCoin plays the coin sound before starting the animation.
 */
using UnityEngine;

public class CoinControl
{
    private static CoinControl _instance;
    private coinView coinView;
    public static CoinControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CoinControl();
            }
            return _instance;
        }
    }
    public void Init(coinView value)
    {
        coinView = value;
    }

    public void BoombTored(int count)
    {
        coinView.BoombTored(count);
    }
    public void ShowFlyCoin(int count)
    {
        AudioController.Instance.PlayAudioByName(AudioTags.coin);
        coinView.ShowFlyCoin(count);
    }
}
