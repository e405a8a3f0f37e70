/// <summary>
/// Caches a Context4. The zfi override stores the result of dvsi().dazc() in a private field, and
/// ResolvedValue returns whatever was last stored there.
/// </summary>
internal sealed class ResolvedValueHolder : ComponentBase2
{
    public ResolvedValueHolder() : base()
    {
    }

    protected override void zfi()
    {
        SetResolvedValue(dvsi().dazc());
    }

    public Context4 ResolvedValue()
    {
        return resolvedValue;
    }

    private void SetResolvedValue(Context4 value)
    {
        resolvedValue = value;
    }

    private Context4 resolvedValue;
}
