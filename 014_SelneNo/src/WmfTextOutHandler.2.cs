/// <summary>
/// Reads and writes a WMF text-out record: a 16-bit string length, the ANSI text, then a point
/// stored Y before X. Both methods reject any object that is not a WmfTextOut, throwing an
/// ArgumentException that names this handler and the object's type.
/// </summary>
internal sealed class WmfTextOutHandler : WmfRecordHandler {
    public WmfTextOutHandler() {
    }

    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfTextOut textOut = obj as SelneNo.FileFormats.Wmf.Objects.WmfTextOut;
        if (textOut == null) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);
        }

        textOut.StringLength = reader.ReadInt16();
        byte extendedByte;
        // ExtendedByte keeps the extra byte that the reader reports along with the text.
        textOut.Text = reader.ReadAnsiString(textOut.StringLength, out extendedByte);
        textOut.ExtendedByte = extendedByte;
        textOut.Point = reader.ReadPointYX();
    }

    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfTextOut textOut = obj as SelneNo.FileFormats.Wmf.Objects.WmfTextOut;
        if (textOut == null) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
        }

        // StringLength is written as stored, not recomputed from Text, so whoever changes the text
        // must keep the two consistent.
        writer.WriteInt16((short)textOut.StringLength);
        writer.WriteString(textOut.Text);
        writer.WritePointYX(textOut.Point);
    }
}
