/*
 * Holds the shared client state in one lazily made instance: login token, gid and device id for
 * NetControl, the red balance, and the online red-envelope count and countdown.
 */
namespace Assets.script.network
{
    /// <summary>
    /// 网络数据，保存登录信息和在线红包的计数
    /// </summary>
    public class NetModel
    {
        private static NetModel _instance;

        public static NetModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetModel();
                }
                return _instance;
            }
        }

        //隐藏红包
        public bool IsHideRed = false;
        //道具卡状态 0没有 1使用 2再次使用
        public int IsPOWER = 0;
        //看视频送的游戏币
        public int WatchAddCoin = 20;
        /// <summary>
        /// Both start empty and are sent as empty until login sets them.
        /// </summary>
        public string Token = "";
        public string Gid = "";
        //设备号，安卓上由getDeviceId获取
        public string Device = "editor";
        //加载时成功的请求次数
        public int ConnectionTimes = 0;
        //红包余额
        public float redMonet = 0;
        //在线红包今日已领次数
        public int Online_count = 0;
        public int online_maxcount = 5;
        //在线红包倒计时（秒）
        public int Online_timecount = 0;
        /// <summary>
        /// The countdown restarts from this value after each online red envelope is claimed.
        /// </summary>
        public int online_timegab = 60;
    }
}
