/// <summary>
/// Reads a composite record field by field: a four-integer entity, a uint mode, two floats and a
/// nested child record, all stored on a BrushStyle3 that replaces the caller's reference.
/// </summary>
internal sealed class ExtendedRecordReader7 : FrameReader
{
    internal override bool
    TryReadFrame
    (ref FileCacheKey options, System.IO.Stream data)
    {
        // The position 8 bytes back is captured before any field is read, because the child reader
        // at the end is given this offset.
        long recordStart = data.Position - 8L;
        System.IO.BinaryReader reader = new System.IO.BinaryReader(data);
        BrushStyle3 style = new BrushStyle3(options);
        style.SetBrush((GridBox)new QuadIntReader().ReadEntity(reader));
        style.SetPen((GraphicsMode)reader.ReadUInt32());
        style.SetScaleX(reader.ReadSingle());
        style.SetScaleY(reader.ReadSingle());
        style.SetTransform((TextRecord2)new ChildRecordReader(recordStart, true).ReadEntity(reader));
        options = style;
        return true;
    }
}
