/*
 * Serializable record for one level's shop, reward and experience values, with GoodData holding a
 * list of these records under rolevalue.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class GoodModle
{
    public int    zid;
    public string title;
    public int    artid;
    public int    modelid;
    public double makecoin;
    public double shopbuy;
    public int    coinbuylock;
    public int    feebuylock;
    public float  buyfee;
    public float  buyfeeadd;
    public double exp;
    public double modelexp;
    public double awardcion;
    public double awardfee;
}

public class GoodData
{
    public List<GoodModle> rolevalue = new List<GoodModle>();
}
