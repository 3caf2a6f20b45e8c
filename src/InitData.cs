/// <summary>
/// The config tables loaded by GameData.Awake and the save record; Store and GameData read them.
/// </summary>
public static class InitData
{
    public static GoodData goodsData;
    public static RotaData rotaData;
    public static SheZhiData shezhi;
    public static AllCarData allCarData;
    public static DropAwardData dropAward;
    public static CarNameData carNameData;
    public static JsonGameData jsonGameData;
}
