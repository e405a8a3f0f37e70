/// <summary>
/// Depth of a validation mode.
/// </summary>
internal enum ModeKind
{
    Basic,
    Standard,
    Advanced,
    Full
}
