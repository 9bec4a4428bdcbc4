/// <summary>
/// 事件数据
/// </summary>
public interface IEventData
{
}

/// <summary>
/// 通用事件数据
/// </summary>
public class CommonEventData : IEventData
{
    public int intValue;
    public bool boolValue;
    public string stringValue;
}
