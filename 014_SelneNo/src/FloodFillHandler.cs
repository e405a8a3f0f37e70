using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Handler for the extended flood fill record
/// </summary>	
internal sealed class FloodFillHandler : WmfRecordHandler
{
    public override void ProcessRecord(WmfObject wmfObject, bool is32Bit, IPositionable metafile)
    {
        // Only checks the type: a matching record has no effect, and any other type throws
        // ArgumentException naming both types.
        if (!(wmfObject is WmfExtFloodFill))
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
        }
    }
}
