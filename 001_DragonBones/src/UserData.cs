/*
 * Holds the login identity, either a phone number or a device id, and formats it for display.
 * showPhone groups an 11-digit number as 3-4-4 and falls back to the last six device characters
 * when no phone is set, while isPhone tells which kind of login is in use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 登录数据
/// </summary>
public class UserData
{
    private string _phone = string.Empty;
    public string device = string.Empty;

    public string phone
    {
        get
        {
            return _phone;
        }
        set
        {
            _phone = value;
        }
    }

    public string showPhone
    {
        get
        {
            string ret = string.Empty;
            if (string.IsNullOrEmpty(phone))
            {
                ret = showDevice;
            }
            else
            {
                // Example: "12345678901" becomes "123 4567 8901"; text without eleven consecutive
                // digits comes back unchanged.
                ret = System.Text.RegularExpressions.Regex.Replace(phone, @"(\d{3})(\d{4})(\d{4})", "$1 $2 $3");
            }
            return ret;
        }
    }

    /// <summary>
    /// 是否是手机登录
    /// </summary>
    public bool isPhone
    {
        get
        {
            return !string.IsNullOrEmpty(phone);
        }
    }

    public string showDevice
    {
        get
        {
            // Mathf.Max holds the start index at 0 for short ids, e.g. "abc" stays "abc" while
            // "device123456" gives "123456".
            return device.Substring(Mathf.Max(0, device.Length - 6));
        }
    }

    public void LoadFromDic(Dictionary<string, object> dic)
    {
        // Both keys must be present with non-null values, or this throws.
        device = dic["device"].ToString();
        phone = dic["phone"].ToString();
    }
}
