using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level driving values; the field names must match the data they are loaded from.
/// </summary>
public class CarModel  {
    public int level;
    /// <summary>
    /// 赛车减速
    /// </summary>
    public double jiansu;
    /// <summary>
    /// 加速度
    /// </summary>
    public double jiasu;
    /// <summary>
    /// 重力
    /// </summary>
    public double gravity;
    /// <summary>
    /// 纵向速度
    /// </summary>
    public double zongxiang;
    /// <summary>
    /// 横向速度
    /// </summary>
    public double hengxiang;
}
public class AllCarData
{
    public List<CarModel> AllCarIndex = new List<CarModel>();

}
/// <summary>
/// Display names and text for each car level.
/// </summary>
public class CarNameModel
{
    public int level;
    public string carname;
    public string index;
    public string property;
}
public class CarNameData
{
    public List<CarNameModel> CarName = new List<CarNameModel>();
}
