/// <summary>
/// Carries one public boolean, IsLogin, with no behavior of its own.
/// </summary>
public class LoginData
{
    public bool IsLogin;
}
