/*
 * BoolFlag exposes its inherited Value through get and set methods and reports a fixed second
 * code. ReportLine is a ReaderException that carries a Diagnostics2 target and prints it as the
 * size in ToString.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class BoolFlag : BooleanValueBase
{
    public bool GetValue()
    {
        return Value;
    }
    public void SetValue(bool value)
    {
        Value = value;
    }
    public override int GetSecondCode()
    {
        return 1768842872;
    }
}

internal class ReportLine : ReaderException
{
    public Diagnostics2 Target;
    public ReportLine(Diagnostics2 target, ICounterState state) : base(state)
    {
        Target = target;
    }
    public override string ToString()
    {
        return $"offset: {ResolveValue()}, size: {Target?.ToString()})";
    }
}
