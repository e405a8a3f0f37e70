/// <summary>
/// HTML table element.
/// </summary>
internal sealed class TableElement : ParentElement, IFinalizable
{
    public const string TagName = "table";

    private TableElement.TableAlign align;

    /// <summary>
    /// Byte-backed alignment values; Left is 0, so a new table's align field starts as Left.
    /// </summary>
    internal enum TableAlign : byte
    {
        Left,
        Center,
        Right
    }
}
