/*
 * XML-serializable tile record of an AutoTile, and the collision kinds CollisionData lists.
 */
using System.Xml.Serialization;

public class Tile
{
    [XmlElement]
    public string tileName;
    [XmlElement]
    public TileInfo.CollisionType collision;
}

public class TileInfo
{
    public enum CollisionType
    {
        None,
        Solid
    }
}
