using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// WMF record handler that ignores the record.
/// </summary>
internal sealed class WmfNoOpRecordHandler : WmfRecordHandler
{
    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="flag">The flag.</param>
    /// <param name="target">The target.</param>
    public override void HandleRecord(WmfObject record, bool flag, IPositionable target)
    {
    }
}
