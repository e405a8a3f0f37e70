/// <summary>
/// Converts a CmxImageFill to and from a binary stream. A leading boolean marks null, then the
/// images array and the procedure go through converters looked up in ConverterRegistry by their
/// declared types, followed by the scalar fields written directly. ReadObject consumes the fields
/// in exactly the order WriteObject emits them and rebuilds the fill with an object initializer.
/// Any field added, removed or reordered in one method has to change identically in the other, or
/// every later value is read from the wrong bytes.
/// </summary>
internal sealed class CmxImageFillSerializer : IBinarySerializer
{
    public void WriteObject(object value, System.IO.BinaryWriter writer)
    {
        // A null value is written as this single false flag and nothing else.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill fill = (SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill)value;
        ConverterRegistry.Resolve(typeof(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage[])).WriteObject(fill.Images, writer);
        ConverterRegistry.Resolve(typeof(SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure)).WriteObject(fill.Procedure, writer);
        writer.Write(fill.TileOffsetX);
        writer.Write(fill.TileOffsetY);
        writer.Write(fill.RcpOffset);
        // The enum travels as its Int32 value and is cast back on read, so a stored number with no
        // matching member still loads.
        writer.Write((int)fill.OffsetType);
        writer.Write(fill.PatternWidth);
        writer.Write(fill.PatternHeight);
        writer.Write(fill.IsRelative);
        writer.Write(fill.Rotate180);
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage[] images = (SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage[])ConverterRegistry.Resolve(typeof(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage[])).ReadObject(reader);
        SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure procedure = (SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure)ConverterRegistry.Resolve(typeof(SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure)).ReadObject(reader);
        float tileOffsetX = reader.ReadSingle();
        float tileOffsetY = reader.ReadSingle();
        float rcpOffset = reader.ReadSingle();
        SelneNo.FileFormats.Cmx.ObjectModel.Enums.TileOffsetTypes offsetType = (SelneNo.FileFormats.Cmx.ObjectModel.Enums.TileOffsetTypes)reader.ReadInt32();
        float patternWidth = reader.ReadSingle();
        float patternHeight = reader.ReadSingle();
        bool isRelative = reader.ReadBoolean();
        bool rotate180 = reader.ReadBoolean();
        return new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill()
        {
            Images = images, Procedure = procedure, TileOffsetX = tileOffsetX, TileOffsetY = tileOffsetY, RcpOffset = rcpOffset, OffsetType = offsetType, PatternWidth = patternWidth, PatternHeight = patternHeight, IsRelative = isRelative, Rotate180 = rotate180
        };
    }
}
