/// <summary>
/// 层名字
/// </summary>
public class UILayer
{
    /// <summary>
    /// Each value also names the child of /UI that UIManager uses as the layer parent.
    /// </summary>
    public const string GAME = "GAME";
    public const string SDK = "SDK";
}
