namespace Assets.script.Config
{
    /// <summary>
    /// 游戏配置
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// 游戏服务器地址，启动时设置
        /// </summary>
        public static string ServerUrl = "http://localhost:8080";
    }
}
