/// <summary>
/// Reads and writes a raster image definition. ReadBody reads the handle, extended data, preamble,
/// a discarded integer and the owner flag. HasExtendedData then reads the image size, file name,
/// resolution units and default pixel size, and because it always returns true, ReadTail always
/// follows. HasExtraData writes a zero integer, the sizes, the file name, a false bit, the units
/// byte and the pixel size.
/// </summary>
internal class RasterImageDefHandler : RasterImageDefinitionObject {
    public override void ReadBody() {
        GetRasterImageDef().ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(GetRasterImageDef().XdataContainer);
        GetHelpReader().ReadPreamble();
        ReadInt();
        GetHelpReader().ReadOwnerFlag();
        if (HasExtendedData()) {
            ReadTail();
        }
    }
    public override bool HasExtendedData() {
        ReadBit();
        ReadInt();
        ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint imageSize = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint();
        ReadPoint2DInto(imageSize);
        GetRasterImageDef().ImageSizeU = imageSize.X;
        GetRasterImageDef().ImageSizeV = imageSize.Y;
        string fileName = ReadText();
        // When the first text matches this marker, ignoring case, the real file name is the next
        // text and the alternate-name flag is set.
        if (fileName.Equals(ResourceStrings2.GetString(-923302359), System.StringComparison.InvariantCultureIgnoreCase)) {
            GetRasterImageDef().FileName = ReadText();
            GetRasterImageDef().SetAlternateFileName(true);
        } else {
            GetRasterImageDef().FileName = fileName;
        }
        ReadBit();
        GetRasterImageDef().ResolutionUnits = ReadByteValue();
        ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint pixelSize = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint();
        ReadPoint2DInto(pixelSize);
        GetRasterImageDef().DefaultSize1PixelU = pixelSize.X;
        GetRasterImageDef().DefaultSize1PixelV = pixelSize.Y;
        return true;
    }
    public override void ReadExtraData(EntityCollection entities) {
    }
    protected override bool HasExtraData(BitWriter5 writer) {
        reader.WriteInteger(0);
        reader.WriteReal(GetRasterImageDef().ImageSizeU);
        reader.WriteReal(GetRasterImageDef().ImageSizeV);
        WriteText(GetRasterImageDef().FileName);
        reader.WriteFlag(false);
        reader.WriteByte((byte)GetRasterImageDef().ResolutionUnits);
        // A missing pixel size is written as 0.
        reader.WriteReal(GetRasterImageDef().DefaultSize1PixelU.GetValueOrDefault());
        reader.WriteReal(GetRasterImageDef().DefaultSize1PixelV.GetValueOrDefault());
        return true;
    }
}
