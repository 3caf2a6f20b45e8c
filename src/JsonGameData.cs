/*
 * Wraps a list of DataModel records so it can be serialized as one object.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonGameData
{
    //储存的数据必须写在List中。
    public List<DataModel> SaveData = new List<DataModel>();
}
