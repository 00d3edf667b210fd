/// <summary>
/// Kind of building piece; Building chooses its grid offset and size from it.
/// </summary>
public enum ObjectSorts
{
    foundation,
    column,
    wall,
    ladder,
    decoration
}
