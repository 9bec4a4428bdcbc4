/*
 * Path settings; PATH_STREAMINGASSETS reads Application.streamingAssetsPath on every access.
 */
using UnityEngine;

namespace ZJFramework
{
    /// <summary>
    /// 路径配置
    /// </summary>
    public static class Config
    {
        public static string PATH_STREAMINGASSETS
        {
            get { return Application.streamingAssetsPath; }
        }
    }
}
