/*
 * Serializable record of numeric player values and a list of cars, each with a level and a
 * parent-name string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataModel
{
    public double miaochan;
    public int zhuanshi;
    public int dengji;
    public double jingyan;
    public List<Car> cars;
}

[System.Serializable]
public class Car
{
    public int carLv;
    public string posParent;
}
