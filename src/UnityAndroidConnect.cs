using UnityEngine;
public class UnityAndroidConnect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Called from the Android side by method name when WeChat binding succeeds. It only logs.
    /// </summary>
    public  void bindWXSuccess() {
        Debug.Log("wwwxxxx绑定成功");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
