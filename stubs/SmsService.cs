// Stand-in for the SMS sign-in service: it "sends" a 4-digit code to a phone number (logged, as
// if the text message came) and checks a phone's code. A malformed number or a wrong code fails.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SmsService
{
    public static class SmsClient
    {
        static readonly Dictionary<string, string> sent = new Dictionary<string, string>();
        static readonly System.Random rng = new System.Random();

        /// <summary>Sends a code; false with an error when the number is not 5 to 15 digits.</summary>
        public static bool SendCode(string phone, string zone, out string error)
        {
            if (phone == null || !Regex.IsMatch(phone, @"^\d{5,15}$"))
            {
                error = "invalid phone number";
                return false;
            }
            string code = rng.Next(0, 10000).ToString("D4");
            sent[zone + phone] = code;
            Debug.Log("SMS to +" + zone + " " + phone + ": your code is " + code);
            error = null;
            return true;
        }

        public static bool CheckCode(string phone, string zone, string code, out string error)
        {
            error = null;
            if (sent.TryGetValue(zone + phone, out var expected) && expected == code)
            {
                sent.Remove(zone + phone);
                return true;
            }
            error = "wrong code";
            return false;
        }
    }
}
