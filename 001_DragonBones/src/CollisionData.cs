/*
 * XML-serializable wrapper around an array of TileInfo.CollisionType tile collision values.
 */
using System.Xml.Serialization;
using UnityEngine;
[XmlRoot]
public class CollisionData
{
    /// <summary>
    /// 瓦片碰撞信息
    /// </summary>
    [XmlElement]
    public TileInfo.CollisionType[] collisions;
}
