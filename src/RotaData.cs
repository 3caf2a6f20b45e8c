/*
 * Plain data holders: a list named zhuanpan of award entries with id, type, value, integer rate
 * and double showrates.
 */
using System.Collections.Generic;

public class RotaAwardModel
{
    public int id;
    public int awardtype;
    public int awardvalue;
    public int awardrate;
    public double showrates;
}
public class RotaData
{
    public List<RotaAwardModel> zhuanpan = new List<RotaAwardModel>();
}
