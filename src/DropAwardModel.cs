/*
 * Plain data holders: a list of drop award entries, each with four integer fields.
 */
using System.Collections.Generic;

public class DropAwardModel
{
    public int maxlv;
    public int dropvalue;
    public int unlockvalue;
    public int freeupfee;
}

public class DropAwardData
{
    public List<DropAwardModel> DropAward = new List<DropAwardModel>();
}
