/// <summary>
/// LinkedDataResource with no extra state; the public constructor passes null layer data, and
/// GetVersion returns a fixed constant.
/// </summary>
[Configuration((FormatKind)1)]
[Label]
internal sealed class FormatHeader2 : LinkedDataResource
{
    [DefaultConstructor]
    public FormatHeader2() : base((LinkedLayerData[])null)
    {
    }

    internal FormatHeader2(LinkedLayerData[] data) : base(data)
    {
    }

    public override int GetVersion()
    {
        return 1819175731;
    }
}
