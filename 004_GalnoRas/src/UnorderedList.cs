/// <summary>
/// HTML unordered list element.
/// </summary>
internal sealed class UnorderedList : ListStyleBase, IFinalizable
{
    public const string TagName = "ul";

    private UnorderedList.ListMarkerStyle markerStyle;

    /// <summary>
    /// Byte-backed marker styles; Unspecified is 0, so markerStyle starts unspecified until it is
    /// set.
    /// </summary>
    public enum ListMarkerStyle : byte
    {
        Unspecified,
        Disc,
        Circle,
        Square,
        Triangle
    }
}
