/// <summary>
/// Casts the stored underlay to a DGN underlay, throwing InvalidCastException for other types, and
/// reports extended data just as the base record does.
/// </summary>
internal sealed class DgnUnderlayObject : CadLayoutRecord
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadDgnUnderlay GetDgnUnderlay()
    {
        return (ZenviNor.FileFormats.Cad.CadObjects.CadDgnUnderlay)this.underlay;
    }

    public override bool HasExtendedData()
    {
        if (base.HasExtendedData() == false)
        {
            return false;
        }

        return true;
    }
}
