/*
 * The game's language: SetLanguage picks the column of the Language table (Key, ChineseSimplified,
 * English) that GetText reads; a missing key comes back as itself. GetResName gives a resource
 * name with the language's suffix.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZJFramework
{
    public static class LangUtil
    {
        private const string TABLE = "Language";
        private static SystemLanguage _language = SystemLanguage.English;

        public static void SetLanguage(SystemLanguage language)
        {
            if (language == SystemLanguage.ChineseSimplified || language == SystemLanguage.Chinese)
            {
                _language = SystemLanguage.ChineseSimplified;
            }
            else
            {
                _language = SystemLanguage.English;
            }
        }

        public static string GetText(string key)
        {
            Dictionary<string, string> row = TableManager.Instance.GetRow(TABLE, key);
            string column = _language.ToString();
            if (row == null || !row.ContainsKey(column))
            {
                return key;
            }
            return row[column];
        }

        public static string GetResName(string name)
        {
            return name + (_language == SystemLanguage.ChineseSimplified ? "_cn" : "_en");
        }
    }
}
