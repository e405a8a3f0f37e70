/*
 * Writes and reads a nullable CmxColor as a presence flag followed, when present, by its value and
 * its color model stored as an int.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System.IO;

internal sealed class CmxColorSerializer2 : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
            return;
        var colorValue = (CmxColor) value;
        writer.Write(colorValue.Value);
        writer.Write((int) colorValue.ColorModel);
    }

    public object ReadObject(BinaryReader reader)
    {
        // A false flag means null was written and no further bytes follow.
        if (!reader.ReadBoolean())
            return null;
        uint uint32 = reader.ReadUInt32();
        var colorModel = (ColorModels) reader.ReadInt32();
        return new CmxColor {Value = uint32, ColorModel = colorModel};
    }
}
