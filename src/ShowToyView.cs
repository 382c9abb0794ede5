/*
 * Displays a won toy object and lets the player spin it by dragging horizontally. initToy replaces
 * any toy already shown and plays the award sound, and OnGUI turns the toy around its y axis from
 * mouse events. CloseWin hides the view and destroys the toy. Then, depending on shared NetModel
 * flags, it opens the prop window or clears the power state, plays the task hint and adds toys to
 * the scene according to the daily pass count.
 */
using Assets.script.network;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowToyView : MonoBehaviour
{
    private GameObject toy;
    private Vector2 touchFirst = Vector2.zero;
    private Vector2 touchSecond = Vector2.zero;
    private float timer;
    /// <summary>
    /// Seconds of dragging that must add up in timer, built from Time.deltaTime across drag events,
    /// before rotation starts.
    /// </summary>
    public float offsetTime;

    public float SlidingDistance = 80;

    enum slideVector
    {
        nullVector,
        up,
        down,
        left,
        right
    }


    public void initToy(GameObject wawa)
    {
        if (toy!=null)
        {
            Destroy(toy);
        }

        toy = wawa;

        AudioController.Instance.PlayAudioByName(AudioTags.award, 1f);
    }

    public void CloseWin()
    {
        gameObject.SetActive(false);
        Destroy(toy);
        toy = null;

        // While IsHideRed is set the method stops here, so none of the follow-up steps run.
        if (NetModel.Instance.IsHideRed)
        {
            return;
        }
        
        if (NetModel.Instance.IsPOWER == 1)
        {
            // IsPOWER 1 opens the prop window with argument "2" and ends the method. IsPOWER 2
            // resets the flag to 0, hides the power UI and continues.
            PopControl.Instance.ShowWindowByName(PopModel.PropView, null, new object[] { "2" });
            return;
        }else
        if (NetModel.Instance.IsPOWER == 2)
        {
            
            NetModel.Instance.IsPOWER = 0;
            MainControl.Instance.ShowPowerUi(false);
        }
        

        //显示任务提示动画
        if (TaskControl.Instance.reFreshTask().Count > 0)
        {
            TaskControl.Instance.ShowTaskAnimate();
        }

        // Reads the first daily-task entry's pass count, which is stored as a string. Only 5, 15
        // and 30 add toys (15, 10 and 5 respectively); any other value adds none.
        int num = int.Parse(GetDayTaskList.Instance.data[0].pass_count);

        switch (num)
        {
            case 5:
                MainControl.Instance.AddToysToSence(15);
                break;
            
            case 15:
                MainControl.Instance.AddToysToSence(10);
                break;
            
            case 30:
                MainControl.Instance.AddToysToSence(5);
                break;


        }
        
    }
    public void touchBg()
    {
        
    }

    private void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            touchFirst = Event.current.mousePosition;

            
        }
        if (Event.current.type == EventType.MouseDrag)
        {
            touchSecond = Event.current.mousePosition;

            timer += Time.deltaTime;






            if (timer > offsetTime)
            {
                touchSecond = Event.current.mousePosition;

                // A positive x means the pointer moved left since the last sample. The toy then
                // turns at 360 degrees per second of frame time, about 6 degrees per event at 60
                // fps.
                Vector2 touchDis = touchFirst - touchSecond;

                if (touchDis.x > 0)
                {
                    toy.transform.eulerAngles = new Vector3(0, toy.transform.eulerAngles.y + 360 * Time.deltaTime, 0);
                }
                else if (touchDis.x < 0)
                {
                    toy.transform.eulerAngles = new Vector3(0, toy.transform.eulerAngles.y - 360 * Time.deltaTime, 0);
                }
                // Resets the reference point so each step measures only the latest movement.
                touchFirst = Event.current.mousePosition;
            }



        }


    }


}
