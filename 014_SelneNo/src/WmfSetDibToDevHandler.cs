/// <summary>
/// Handles a set-DIB-to-device record; objects that are not WmfSetDibToDev throw ArgumentException.
/// It acts only when updateBounds is true, setting the target's position to a rectangle at DestPos
/// sized Width by Height; otherwise it does nothing.
/// </summary>
internal sealed class WmfSetDibToDevHandler : WmfRecordHandler {
    public override void Execute(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, bool updateBounds, IPositionable target) {
        SelneNo.FileFormats.Wmf.Objects.WmfSetDibToDev record;
        SelneNo.Point position;
        record = obj as SelneNo.FileFormats.Wmf.Objects.WmfSetDibToDev;
        if (record == null) throw new System.ArgumentException(GetType().Name+ StringDecoder.DecodeString(312921183)+obj.GetType().Name);
        if (updateBounds) {
            position = record.DestPos;
            target.SetPosition(new SelneNo.Rectangle(position.X,position.Y,record.Width,record.Height));
            return;
        }
    }
}
