namespace PubMethod
{
    //全局变量
    public static class GlobsytaFenble
    {
        //是否海外版本（令牌中isCN为"0"时置为false）
        public static bool bIsOverseas = true;

        //任务名称（令牌第三段）
        public static string strTaskName = string.Empty;
    }
}
