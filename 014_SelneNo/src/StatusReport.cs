/// <summary>
/// Renders a report line as fixed text around the resolved integer and the target. A null target
/// adds nothing, because string.Concat treats null as empty.
/// </summary>
internal sealed class StatusReport : ReportLine
{
    public override string ToString()
    {
        int value = ResolveValue();
        return string.Concat(new string[]
        {
            StringDecoder.DecodeString(312692477),
            value.ToString(),
            StringDecoder.DecodeString(312692378),
            Target?.ToString(),
            StringDecoder.DecodeString(312689988)
        });
    }
}
