/// <summary>
/// Reads and writes the body of a WMF extended flood-fill record in one fixed order: a 16-bit fill
/// mode, a color reference, then the start Y and start X as 16-bit signed values, Y before X. Both
/// directions must keep this order to match each other. Either method throws ArgumentException,
/// naming this handler and the received type, when given an object that is not a WmfExtFloodFill.
/// </summary>
internal sealed class WmfExtFloodFillHandler : WmfRecordHandler2 {
    public override void ReadRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfExtFloodFill floodFill = obj as SelneNo.FileFormats.Wmf.Objects.WmfExtFloodFill;
        if (floodFill == null) throw new System.ArgumentException(GetType().Name+ StringDecoder.DecodeString(312920616)+obj.GetType().Name);
        floodFill.Mode = ((SelneNo.FileFormats.Wmf.Consts.WmfFloodFillMode)(reader.ReadUInt16()));
        floodFill.ColorRef = reader.ReadColor();
        floodFill.YStart = reader.ReadInt16();
        floodFill.XStart = reader.ReadInt16();
    }
    public override void WriteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfExtFloodFill floodFill;
        floodFill = obj as SelneNo.FileFormats.Wmf.Objects.WmfExtFloodFill;
        if (floodFill == null) throw new System.ArgumentException(GetType().Name+ StringDecoder.DecodeString(312920581)+obj.GetType().Name);
        writer.WriteWord(((int)(floodFill.Mode)));
        writer.WriteColorRef(floodFill.ColorRef);
        writer.WriteShort(floodFill.YStart);
        writer.WriteShort(floodFill.XStart);
    }
}
