/// <summary>
/// HasExtraData writes two set flags, then the Position point, then the bits from GetPrimaryLink,
/// and always returns true.
/// </summary>
internal sealed class CadPointInitializer : CadLoader2
{
    protected override bool HasExtraData()
    {
        WriteFlag(true);
        WriteFlag(true);
        WritePoint3D(CadPointKind.Position);
        GetBuffer().AppendBits(CadPointKind.GetPrimaryLink());
        return true;
    }
}
