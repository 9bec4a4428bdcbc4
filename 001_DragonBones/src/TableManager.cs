/*
 * Singleton cache of TableData objects keyed by table name. GetTable loads a table from its
 * resource on first request and returns the same object afterwards, and the row and cell helpers
 * pass straight through to it. Init empties the cache and sets the initialized flag, so every
 * table is reloaded on its next access.
 */
using System.Collections.Generic;

public class TableManager
{
    private static readonly TableManager _instance = new TableManager();
    private Dictionary<string, TableData> _dicResult = new Dictionary<string, TableData>();
    private bool inited = false;

    private TableManager()
    {
    }

    public static TableManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public int Init()
    {
        _dicResult.Clear();
        inited = true;
        return 0;
    }

    public bool IsInit()
    {
        return inited;
    }

    public TableData GetTable(string tableName)
    {
        TableData data;
        if (_dicResult.ContainsKey(tableName))
        {
            data = _dicResult[tableName];
        }
        else
        {
            data = new TableData();
            data.Load(tableName);
            // Cached only after Load returns, so a table whose load throws is tried again on the
            // next request.
            _dicResult[tableName] = data;
        }
        return data;
    }

    public Dictionary<string, string> GetRow(string tableName, string key)
    {
        TableData data = GetTable(tableName);
        return data.GetRow(key);
    }

    public string GetData(string tableName, string key, string column)
    {
        TableData data = GetTable(tableName);
        return data.GetData(key, column);
    }

    public List<Dictionary<string, string>> GetRowsByColumn(string tableName, string[] column, string[] value)
    {
        TableData data = GetTable(tableName);
        return data.GetRowsByColumn(column, value);
    }
}
