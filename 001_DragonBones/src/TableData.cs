/*
 * Loads one CSV text resource into a map keyed by each row's first cell, where every row is itself
 * a map from header name to cell text. Load must run before any lookup: it clears earlier data,
 * takes row 0 as the header and turns every later row into a dictionary. GetRow and GetData look
 * up by that first-cell key, while GetRowsByColumn scans all rows for those whose named columns
 * all match.
 */
using System.Collections.Generic;

public class TableData
{
    private string _name = string.Empty;
    private Dictionary<string, Dictionary<string, string>> _dicResult = new Dictionary<string, Dictionary<string, string>>();

    public TableData()
    {

    }

    #region Properity

    public string name
    {
        get
        {
            return _name;
        }
    }

    public Dictionary<string, Dictionary<string, string>> table
    {
        get
        {
            return _dicResult;
        }
    }

    #endregion

    #region Function

    public int Load(string name)
    {
        _name = name;
        _dicResult.Clear();
        string sData = ResManager.Instance.LoadText(name).text;
        List<List<string>> ret = CSV.Decode(sData);
        Dictionary<string, string> row = null;
        List<string> dictKey = new List<string>();
        for (int i = 0; i < ret.Count; i++)
        {
            List<string> rowData = ret[i];
            if (i == 0)
            {
                dictKey = rowData;
            }
            else
            {
                row = new Dictionary<string, string>();
                for (int j = 0; j < rowData.Count; j++)
                {
                    // A row longer than the header throws on dictKey[j]; a shorter row just lacks
                    // the trailing columns.
                    row[dictKey[j]] = rowData[j];
                }
                // Keyed by the first cell, so a later row with the same ID overwrites the earlier
                // one; a row with no cells throws here.
                _dicResult[rowData[0]] = row;
            }
        }
        return 0;
    }

    public Dictionary<string, string> GetRow(string key)
    {
        if (_dicResult.ContainsKey(key))
        {
            return _dicResult[key];
        }
        return null;
    }

    /// <summary>
    /// 索引取表格里的数据
    /// </summary>
    /// <param name="key">行ID</param>
    /// <param name="column">列名</param>
    /// <returns></returns>
    public string GetData(string key, string column)
    {
        Dictionary<string, string> data = GetRow(key);
        if (data != null)
        {
            // Only a missing row gives string.Empty; an existing row without this column throws
            // KeyNotFoundException.
            return data[column];
        }
        return string.Empty;
    }

    /// <summary>
    /// 取某列值等于value的所有行
    /// </summary>
    /// <param name="column">列名</param>
    /// <param name="value">值</param>
    /// <returns>符合条件的行</returns>
    public List<Dictionary<string, string>> GetRowsByColumn(string[] column, string[] value)
    {
        List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
        int len = column.Length;

        // Every row must hold each listed column or the indexer throws, and value is matched by
        // position. Example: column {"type","lv"} with value {"2","1"} keeps rows where type is 2
        // and lv is 1; empty arrays keep every row.
        foreach (KeyValuePair<string, Dictionary<string, string>> item in _dicResult)
        {
            bool isAdd = true;
            for (int i = 0; i < len; i++)
            {
                if (item.Value[column[i]] != value[i])
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd)
            {
                result.Add(item.Value);
            }
        }

        return result;
    }

    /// <summary>
    /// 获取自己读取到表格内的数据数量
    /// </summary>
    /// <returns></returns>
    public int GetRowCount()
    {
        if (_dicResult != null)
        {
            return _dicResult.Count;
        }
        return 0;
    }
    #endregion
}
