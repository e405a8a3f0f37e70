/// <summary>
/// Pairs a ColorStopData source with a TargetHolder context. Both are set once at construction
/// through private setters, and the getters only read them afterwards.
/// </summary>
[Tag]
internal sealed class ContextPair
{
    private ColorStopData source;
    private TargetHolder context;

    public ContextPair(ColorStopData source, TargetHolder context)
    {
        SetSource(source);
        SetContext(context);
    }

    public ColorStopData GetSource()
    {
        var self = this;
        return self.source;
    }

    private void SetSource(ColorStopData source)
    {
        this.source = source;
    }

    public TargetHolder GetContext()
    {
        var self = this;
        return self.context;
    }

    private void SetContext(TargetHolder context)
    {
        this.context = context;
    }
}
