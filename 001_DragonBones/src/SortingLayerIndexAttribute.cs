using UnityEngine;
/// <summary>
/// 自定义Attribute
/// </summary>
public class SortingLayerIndexAttribute : PropertyAttribute
{

}
