/// <summary>
/// Writes an image header field by field with a BinaryWriter, starting with the raster op code for
/// its handle data. The signature check changes the layout: with a valid signature OffsetX follows
/// the second code, and with an invalid one OffsetX is left out and the bounds block is appended at
/// the end.
/// </summary>
internal sealed class RecordWriter29 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 shape, System.IO.Stream stream)
    {
        ImageHeader2 header = (ImageHeader2)shape;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(RasterOpCodes.GetCode(header.GetHandleData()));
        writer.Write(header.GetSizeX());
        writer.Write(header.GetSizeY());
        writer.Write(header.GetFirstCode());
        writer.Write(header.GetSecondCode());
        if (!header.HasInvalidSignature())
        { writer.Write(header.GetOffsetX()); }
        writer.Write(header.GetOffsetY());
        writer.Write(header.GetDepth());
        writer.Write(header.GetThirdCode());
        writer.Write(header.GetFourthCode());
        if (header.HasInvalidSignature())
        { new BlockEntry().WriteItem(writer, header.GetBounds()); }
        return true;
    }
}
