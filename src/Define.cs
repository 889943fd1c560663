/*
 * Plain serializable data holders for a login exchange: LoginData holds credentials, and
 * ResultData wraps a status reply whose nested Result pairs a token with a UserInfo profile; none
 * contains any logic.
 */
using System;

/// <summary>
/// 登录数据
/// </summary>
[Serializable]
public class ResultData
{
    public string success;
    public string message;
    public int code;
    public Result result;
    /// <summary>
    /// 登录返回结果
    /// </summary>
    [Serializable]
    public class Result
    {
        public UserInfo userInfo;
        public string token;
    }
}
[Serializable]
public class LoginData
{
    public string userName;    
    public string password;
    public string name;
}
[Serializable]
public class UserInfo
{
    public string id;
    public string userName;
    public string realName;
    public string avatar;
    /// <summary>
    /// Birthday, like every other profile field, stays a string, so no date parsing happens here.
    /// </summary>
    public string birthday;
    public string sex;
    public string email;
    public string phone;   
    public string departName;   
    public string workNo;
}
