/// <summary>
/// Specifies how to vertically justify the line of text.
/// </summary>
internal enum VerticalPosition
{
    /// <summary>
    /// On the top side.
    /// </summary>
    Top,

    /// <summary>
    /// Bottom side (default).
    /// </summary>
    Bottom,

    /// <summary>
    /// Default aliases Bottom (1), so ToString on 1 may give either name.
    /// </summary>
    Default = Bottom
}
