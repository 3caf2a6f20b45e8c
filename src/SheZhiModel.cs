/*
 * Plain data records: a list of entries, each an id, string and double.
 */
using System.Collections.Generic;

public class SheZhiModel
{
    public int id;
    public string dev;
    public double setvalue;
}

public class SheZhiData
{
    public List<SheZhiModel> shezhibiao = new List<SheZhiModel>();
}
