/// <summary>
/// Implicit values: Plain = 0, Arrow = 1, Ellipsis = 2, Reduce = 3.
/// </summary>
internal enum TruncationMode
{
    /// <summary>
    /// No trimming operation is performed on the displayed string if its length is longer than the displayed area size.
    /// </summary>
    Plain,

    Arrow,

    /// <summary>
    /// Displays an ellipsis in place of characters that are not displayed.
    /// </summary>
    Ellipsis,

    Reduce,
}
