/// <summary>
/// Entry kind with a label
/// </summary>
internal sealed class NamedHandle
{
    private readonly EntryKind2 _target;
    private readonly string _label;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="label">Label.</param>
    internal NamedHandle(EntryKind2 target, string label)
    {
        _target = target;
        _label = label;
    }

    /// <summary>
    /// Gets the target.
    /// </summary>
    /// <returns>Target.</returns>
    public EntryKind2 GetTarget()
    {
        return _target;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns>Label.</returns>
    public string GetLabel()
    {
        return _label;
    }
}
