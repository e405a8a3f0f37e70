/// <summary>
/// Modes that define how to handle invalid values.
/// </summary>
internal enum InvalidValueHandling
{
    /// <summary>
    /// ParseError is 0, so it is the mode an unset field holds.
    /// </summary>
    ParseError,
    ReplaceByEmpty,
    ReplaceByNull,
}
