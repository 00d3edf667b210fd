/// <summary>
/// Side of a piece that a building ray hit, from Building.GetHitFace.
/// </summary>
public enum Face
{
    None,
    Up,
    Down,
    North,
    South,
    East,
    West
}
