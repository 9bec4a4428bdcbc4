/*
 * Saved values over PlayerPrefs; every change is written out at once. A missing string is empty.
 */
using UnityEngine;

namespace ZJFramework
{
    /// <summary>
    /// Each member passes its key straight to PlayerPrefs, so these keys share one store with any
    /// other PlayerPrefs code.
    /// </summary>
    public static class StorageUtil
    {
        public static int GetInt(string key)
        {
            // A missing key reads as 0, the same as a stored 0; HasKey tells the two apart.
            return PlayerPrefs.GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static float GetFloat(string key)
        {
            // A missing float key also reads as 0.
            return PlayerPrefs.GetFloat(key, 0);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            // Afterwards GetInt and GetFloat return 0 and GetString an empty string for this key.
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
}
