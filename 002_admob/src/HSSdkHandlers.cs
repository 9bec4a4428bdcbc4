/*
 * Callback shapes for a finished login and a finished payment.
 */
using System.Collections.Generic;

public delegate void HSLoginSuccessHandler(string openId, string nickname, bool isValidToken);

public delegate void HSPaySuccessHandler(List<string> payCallbacks);
