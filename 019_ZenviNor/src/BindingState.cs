/// <summary>
/// Pairs a binding source and a FilterKey target with a BindingMode that starts as OneWay. Clone
/// builds a new state over the same source and target references and copies the current mode, so
/// later setter calls on either copy leave the other unchanged.
/// </summary>
internal sealed class BindingState
{
    private BindingMode mode;

    private IBindingSource source;

    private FilterKey target;

    public BindingState(IBindingSource source, FilterKey target)
    {
        mode = BindingMode.OneWay;
        this.source = source;
        this.target = target;
    }

    public object Clone()
    {
        object obj = new BindingState(source, target);
        ((BindingState)obj).SetMode(mode);
        return obj;
    }

    public BindingMode GetMode()
    {
        return mode;
    }

    public void SetMode(BindingMode value)
    {
        mode = value;
    }

    public IBindingSource GetSource()
    {
        return source;
    }

    public void SetSource(IBindingSource value)
    {
        source = value;
    }

    public FilterKey GetTarget()
    {
        return target;
    }

    public void SetTarget(FilterKey value)
    {
        target = value;
    }
}
