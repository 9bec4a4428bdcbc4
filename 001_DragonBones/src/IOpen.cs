/// <summary>
/// 可打开和关闭的对象
/// </summary>
public interface IOpen
{
    void Open();
    void Close();
}
