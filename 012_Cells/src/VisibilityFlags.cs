/// <summary>
/// Read-only and hidden flags, both false until set.
/// </summary>
internal sealed class VisibilityFlags
{
    internal bool IsReadOnly;
    internal bool IsHidden;
}
