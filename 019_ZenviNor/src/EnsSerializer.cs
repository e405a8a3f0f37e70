/// <summary>
/// Reads and writes a BoundsInfo's bounds rectangle, anchor point and offset point in that fixed
/// order. Read wraps the incoming image in a new BoundsInfo and hands it back through the ref
/// parameter. Write expects the image to be a BoundsInfo.
/// </summary>
internal sealed class EnsSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        BoundsInfo info = new BoundsInfo(image);
        info.SetBounds(RectangleIO.ReadRect(reader));
        info.SetAnchor(ArrayIo2.ReadPoint(reader));
        info.SetOffset(ArrayIo2.ReadPoint(reader));
        image = info;
        return true;
    }

    public override void Write(ImageWrapper2 image, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsInfo info = image as BoundsInfo;
        RectangleIO.WriteRect(writer, info.GetBounds());
        ArrayIo2.WritePoint(writer, info.GetAnchor());
        ArrayIo2.WritePoint(writer, info.GetOffset());
    }
}
