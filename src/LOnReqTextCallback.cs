/// <summary>
/// Gets ReqText's UTF-8 text, or null when a request fails without a failure callback.
/// </summary>
public delegate void LOnReqTextCallback(string text);
