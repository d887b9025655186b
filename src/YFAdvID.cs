/*
 * Holds ad IDs in mutable static fields. The app, reward and splash IDs start empty until code
 * assigns them at run time; the other IDs are fixed. AdvRate pairs with AdvType, which has no
 * members.
 */
namespace ELBERA.ADV
{
    //广告ID
    public static class YFAdvID
    {
        //穿山甲，启动时从服务器获取
        public static string csj_appid = "";
        public static string csj_rewardVideoPosId = "";
        public static string csj_splashPosId = "";
        public static string csj_fullScreenVideoPosId = "945000001";
        public static string csj_bannerPosId = "945000002";
        public static string csj_feedPosId = "945000003";
        public static string baidu_intersititialVideoPosId = "7000001";
        public static long kuaishou_intersititialVideoPosId = 5000001;
    }

    public class AdvRate
    {
        public AdvType advType;
    }

    public enum AdvType
    {
    }

    //广告厂商
    public enum AdvManufacturer
    {
        ChuanShanJia
    }
}
