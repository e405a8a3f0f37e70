/// <summary>
/// Accepts only WmfInvertRegion records and does nothing further with them; any other record raises
/// ArgumentException naming this handler's type and the record's type.
/// </summary>
sealed class WmfInvertRegionValidator : WmfRecordHandler
{
    /// <inheritdoc />
    public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject inOperation, bool b, IPositionable c)
    {
        if (!(inOperation is SelneNo.FileFormats.Wmf.Objects.WmfInvertRegion))
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + inOperation.GetType().Name);
    }
}
