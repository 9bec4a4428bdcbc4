/*
 * Tile record of an AutoTile, and the collision kinds CollisionData lists.
 */
public class Tile
{
}

public class TileInfo
{
    public enum CollisionType
    {
    }
}
