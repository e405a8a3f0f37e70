/// <summary>
/// Struct whose only field is a static readonly int, so instances carry no data.
/// </summary>
internal struct ReadOnlyMarker
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Version;
}
