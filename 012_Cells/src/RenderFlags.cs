/// <summary>
/// Field-only set of eight independent bools, all false when an instance is constructed.
/// </summary>
internal sealed class RenderFlags
{
    internal bool IsHidden;

    internal bool IsLocked;

    internal bool IsReadOnly;

    internal bool IsDirty;

    internal bool IsSelected;

    internal bool IsExpanded;

    internal bool IsPinned;

    internal bool IsEnabled;
}
