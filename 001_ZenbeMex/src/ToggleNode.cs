/// <summary>
/// A node of kind Toggle carrying one enabled flag, which starts as true until SetEnabled changes
/// it.
/// </summary>
internal sealed class ToggleNode : EffectSet
{
    private bool _isEnabled = true;

    public ToggleNode()
    {
    }

    internal bool IsEnabled()
    {
        return _isEnabled;
    }

    internal void SetEnabled(bool value)
    {
        _isEnabled = value;
    }

    internal override NodeKind Kind
    {
        get { return NodeKind.Toggle; }
    }
}
