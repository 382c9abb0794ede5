/*
 * Scene facade for a mainUI passed to the static Init. Instance creates a "MainControl" GameObject
 * when none is stored. Both methods forward to that view, so Init must run before they are called.
 */
using UnityEngine;

public class MainControl : MonoBehaviour
{
    private static MainControl _instance;
    public static MainControl Instance {
        get {
            if (null == _instance)
            {
                _instance = new GameObject("MainControl").AddComponent<MainControl>();
            }
            return _instance; 
        }
    }
    private static mainUI mainView;

    public static void Init(mainUI value)
    {
        mainView = value;
    }

    public void AddToysToSence(int num)
    {
        mainView.AddToysToSence(num);
    }

    public void ShowPowerUi(bool isp)
    {
        mainView.ShowPowerUi(isp);
    }

    void Update()
    {
    }
}
