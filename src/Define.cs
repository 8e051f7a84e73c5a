/// <summary>
/// Tables of the compass faces and of the sit/towards directions.
/// </summary>
public static class Define
{
    public static string[] strCompassNameArr = { "三合盘", "三元盘", "综合盘", "八宅盘", "玄空盘", "易盘" };
    public static string[] strCompassColorArr = { "金色", "黑色", "红色", "蓝色", "绿色", "白色" };
    public static string[] strCompassIconNameArr = { "icon_lp1", "icon_lp2", "icon_lp3", "icon_lp4", "icon_lp5", "icon_lp6" };

    // Opposite sectors share a row: UIMain.RefreshDir reads sectors 0-3 one way and 4-7 the other.
    public static string[] dirStrSitArr = { "南", "西南", "西", "西北" };
    public static string[] dirStrTowardsArr = { "北", "东北", "东", "东南" };
}

public enum EventID
{
    VideoAdsAward,
}
