/// <summary>
/// Throws ArgumentException unless the record is a WmfRestoreDc, then passes its NSavedDc value to
/// byal on an object obtained from c.
/// </summary>
sealed class WmfRestoreDcHandler : WmfRecordHandler
{
    /// <inheritdoc />
    public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject inOperation, bool b, IPositionable c)
    {
        var op = inOperation as SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc;
        if (op == null)
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + inOperation.GetType().Name);

        c.__n5494c4c189119ddac4bbeb55().byal(op.NSavedDc);
    }
}
