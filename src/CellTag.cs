/// <summary>
/// Categories that blocks carry for the picker's filters. Empty means no filter.
/// </summary>
public enum CellTag
{
    Empty,
    Houses,
    Nature,
    Decoration
}
