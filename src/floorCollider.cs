/*
 * Handles objects that land on the floor. Each collision hides posToy, plays a sound and, unless
 * red packets are hidden, asks the server which activity window to open. The object is then
 * handled by its toy id. Ids below 40 are parked at posToy, counted in the handbook and maybe
 * shown. Id 101 earns 5 coins after the server confirms, and id 102 opens a random box window.
 * Handbook counts and the coin total in the shared reply singletons change only after the server
 * reports success.
 */
using UnityEngine;

public class floorCollider : MonoBehaviour
{

    public GameObject showToyView;
    /// <summary>
    /// Indexed by showBoxToy's intNum, which must stay below this array's length.
    /// </summary>
    public GameObject[] prefabWa;
    public GameObject posToy;
    public Texture[] ter1;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Add40Toy(){
        
    }


    /// <summary>
    /// Runs for every collision, so the sound and activity request happen for coins and boxes too,
    /// not only for handbook toys.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        // Invoke finds the method by this name string, so renaming Add40Toy without changing the
        // string breaks the delayed call silently.
        Invoke("Add40Toy",2);

        posToy.SetActive(false);

       AudioController.Instance.PlayAudioByName(AudioTags.feedback, 1f);
  
        // When IsHideRed is true, only the activity request is skipped; the id handling below
        // still runs.
        if(!Assets.script.network.NetModel.Instance.IsHideRed){
        //红包信息获取

            Assets.script.network.NetControl.Instance.GetActiveType(true, (bool isOver, string data) =>
            {
                if (isOver)
                {
                    var tempData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetActiveTypeInfo>(data);
                    // int.Parse throws if code is missing or not numeric, so a malformed reply
                    // ends the callback here.
                    var tempCode = int.Parse(tempData.code);
                    if (tempCode == 1)
                    {
                        GetActiveTypeInfo.Instance.msg = tempData.msg;
                        GetActiveTypeInfo.Instance.data = tempData.data;
                        GetActiveTypeInfo.Instance.code = tempData.code;
                        // Uses the copy just stored in the singleton. A type of 3 opens the red
                        // packet window and 4 opens the turntable in ShowActiveType.
                        int type = int.Parse(GetActiveTypeInfo.Instance.data.type);
                        ShowActiveType(type);
                    }else
                    {
                        Debug.Log("GetLuckDrawInfo数据出错");
                    }
                }
            });
      
        }
        
        // Every colliding object must carry a toy component; the id it returns chooses the branch
        // below.
        int id=collision.gameObject.GetComponent<toy>().getId();
        Debug.Log("798465465615");
        if (id<40)
        {
            // Kinematic stops physics from moving the toy once it is placed at posToy.
            collision.gameObject.GetComponent<Rigidbody>().isKinematic=true;
            collision.gameObject.transform.SetPositionAndRotation(posToy.transform.position,posToy.transform.rotation);
            UpdateToy((id+1)+"");////玩具id加一存放，和toytype+1是一样的，所以堆放的时候要info[1].name放上去
            // GetHandBookInfo.Instance.data must already have more than id entries. If a toy view
            // is already open, this toy is destroyed, though its handbook update was still sent.
            if(!PopControl.Instance.GetToyActive()){
                PopControl.Instance.ShowToy(collision.gameObject,GetHandBookInfo.Instance.data[id].name);
            }else{
                Destroy(collision.gameObject);
            }
        }else if(id==101){
              // The server is asked to add 5 coin first. The local total only changes in AddCoin,
              // 0.9 s after a reply with code 1.
              Assets.script.network.NetControl.Instance.UpdataUserInfo("coin",5f,true, (bool isOver, string data) =>
            {
                if (!isOver) return;
                var tempData = Newtonsoft.Json.JsonConvert.DeserializeObject<Basedata>(data);
                var tempCode = int.Parse(tempData.code);
                if (tempCode == 1)
                {
                    Invoke("AddCoin",0.9f);
                }else
                {
                    Debug.Log("UpdataUserInfo数据出错");
                }
            });
            // Destroyed at once, without waiting for the server reply.
            Destroy(collision.gameObject);
        }else if(id==102){
             // Box pickup: the object is removed and the random box window opens; no server call
             // is made here.
             Destroy(collision.gameObject);
            PopControl.Instance.ShowWindowByName(PopModel.WinRandBox);
            //小箱子
        }
    }
    
     /// <summary>
     /// Takes a one-based toy id as text, and on success turns it back into a zero-based index, so
     /// "1" updates data[0]. The count is parsed, raised by one and written back as text, and
     /// status becomes "1". The task system then gets the zero-based index.
     /// </summary>
     private void UpdateToy(string id){
        Assets.script.network.NetControl.Instance.UpdataMapCount(true,id,"1", (bool isOver, string data) =>
            {
                if (isOver)
                {
                    var rb = Newtonsoft.Json.JsonConvert.DeserializeObject<Basedata>(data);
                    var rbCode = int.Parse(rb.code);
                    if (rbCode == 1)
                    {
                      

                        GetHandBookInfo.Instance.data[int.Parse(id)-1].count=int.Parse(GetHandBookInfo.Instance.data[int.Parse(id)-1].count)+1+"";
                        GetHandBookInfo.Instance.data[int.Parse(id)-1].status="1";
                        TaskControl.Instance.UpdateTaskByToyId(int.Parse(id)-1);

                    }else
                    {
                        Debug.Log("HandBookInfo_Data数据出错");
                    }
                }
            });
    }

    /// <summary>
    /// Spawns prefabWa[intNum], starts its toy component with id and 1, and parks it kinematically
    /// at posToy the same way a caught toy is parked.
    /// </summary>
    private void showBoxToy(int intNum,int id)
    {
       
        GameObject tempToy = Instantiate(prefabWa[intNum]);
        tempToy.GetComponent<toy>().init(id,1);
        tempToy.gameObject.GetComponent<Rigidbody>().isKinematic=true;
        tempToy.gameObject.transform.SetPositionAndRotation(posToy.transform.position,posToy.transform.rotation);
    }

    /// <summary>
    /// Weighted index pick. elem is drawn from 1 to total inclusive, and the first index whose
    /// running sum reaches elem wins. If none reaches it, the result is 0.
    /// </summary>
    private int rand(int[] rate, int total)
    {
        // Example: with rate {1,3} and total 4, elem 1 returns 0 and elem 2 to 4 return 1. If
        // total is larger than the sum of rate, the draws above that sum fall back to 0.
        int elem = UnityEngine.Random.Range(1, total + 1);
        int count = 0;
        for (int i = 0; i < rate.Length; i++)
        {
            count += rate[i];
            if (elem <= count)
            {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// Runs through Invoke after the server accepts the coin update. It mirrors the +5 locally by
    /// parsing coin, adding 5 and storing the text, then calls UpdateUserInfo and shows a floating
    /// +5 tip.
    /// </summary>
    private void AddCoin(){
        GetUserInfo.Instance.data.coin =  int.Parse(GetUserInfo.Instance.data.coin)+5+"";
        updateContorl.Instance.UpdateUserInfo();
        PopControl.Instance.TipFly("+5");
            Debug.Log("需要更新数据");
    }

     /// <summary>
     /// Only 3 and 4 open windows; 1, 2 and any other value do nothing, and 5 only logs. The
     /// default of 5 applies only when no argument is passed.
     /// </summary>
     private void ShowActiveType(int num = 5)
    {
        switch (num)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                Debug.Log("红包");
                PopControl.Instance.ShowWindowByName(PopModel.WinRedPak);
                break;
            case 4:
                PopControl.Instance.ShowWindowByName(PopModel.TurnTableView);
                Debug.Log("转盘");
                break;
            case 5:
                Debug.Log("转盘");
                break;
            default:
                break;
        }
    }
}
