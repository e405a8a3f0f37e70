/// <summary>
/// Executes a WMF delete-object record by removing its ObjectIndex entry from the target context's
/// object table. Any other record type throws ArgumentException naming this handler and the
/// received type.
/// </summary>
internal sealed class WmfDeleteObjectHandler : WmfRecordHandler {
    public override void Execute(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, bool updateBounds, IPositionable target) {
        SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject record;
        record = obj as SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject;
        if (record == null) throw new System.ArgumentException(GetType().Name+ StringDecoder.DecodeString(312921183)+obj.GetType().Name);
        target.GetContext().GetObjectTable().Remove(record.ObjectIndex);
    }
}
