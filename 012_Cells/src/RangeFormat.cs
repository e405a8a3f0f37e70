/// <summary>
/// Locked and protected flags, both false until set.
/// </summary>
internal sealed class RangeFormat
{ internal RangeFormat() { } internal bool IsLocked; internal bool IsProtected; }
