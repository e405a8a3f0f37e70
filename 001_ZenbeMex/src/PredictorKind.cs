/// <summary>
/// Starts at 1, so a zero value matches no member.
/// </summary>
internal enum PredictorKind
{
    /// <summary>
    /// Represents [None].
    /// </summary>
    NONE = 1,

    /// <summary>
    /// Represents [Horizontal].
    /// </summary>
    HORIZONTAL = 2,

    /// <summary>
    /// Represents [FloatingPoint].
    /// </summary>
    FLOATINGPOINT = 3
}
