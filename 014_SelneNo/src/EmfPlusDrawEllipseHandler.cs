/// <summary>
/// Reads and writes the rectangle body of an EMF+ draw-ellipse record. The record's Compressed flag
/// selects the layout, Int16RectangleIO when set and RectangleFIo otherwise. Reading and writing
/// test the same flag, so the byte layout round-trips. ReadRecord replaces the caller's generic
/// record with the typed one.
/// </summary>
internal sealed class EmfPlusDrawEllipseHandler : EmfPlusRecordSerializer {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryReader b, EmfPlusObjectState c) {
        var emfPlusDrawEllipse = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawEllipse(a);
        if (emfPlusDrawEllipse.Compressed) {
            emfPlusDrawEllipse.RectData = Int16RectangleIO.ReadRectangle(b);
        } else {
            emfPlusDrawEllipse.RectData = RectangleFIo.ReadRectangleF(b);
        }
        a = emfPlusDrawEllipse;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryWriter b, RecordWriteContext c) {
        // The record passed in must already be an EmfPlusDrawEllipse, such as the one ReadRecord
        // produces.
        var emfPlusDrawEllipse = a as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawEllipse;
        if (emfPlusDrawEllipse.Compressed) {
            Int16RectangleIO.WriteRectangle(emfPlusDrawEllipse.RectData, b);
            return;
        }
        RectangleFIo.WriteRectangleF(emfPlusDrawEllipse.RectData, b);
    }
}
