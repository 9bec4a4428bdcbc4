/*
 * XML-serializable record of one auto tile: its name, texture width and height, and a list of Tile
 * entries that starts empty rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
[XmlRoot]
public class AutoTile
{
    /// <summary>
    /// 自动瓦片名称
    /// </summary>
    [XmlElement]
    public string autoTileName;
    /// <summary>
    /// 纹理宽
    /// </summary>
    [XmlElement]
    public int textureWidth;
    /// <summary>
    /// 纹理高
    /// </summary>
    [XmlElement]
    public int textureHeight;
    /// <summary>
    /// 自动瓦片数据
    /// </summary>
    [XmlElement]
    public List<Tile> autoTileData = new List<Tile>();
}
