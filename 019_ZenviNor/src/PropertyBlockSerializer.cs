/*
 * Reads and writes a block holding an integer, a float and a point array, wrapping the entity
 * flags in a TextLayoutSettings. Read and Write use the same field order and choose the point
 * codec with the same priority: Flag11, then Flag14, then the PointF fallback. The flags must
 * therefore match on both sides.
 */
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConstants.Dimensions;
using ZenviNor.FileFormats.Cad.CadDimensions;

internal sealed class PropertyBlockSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags styleOverride, BinaryReader mreader, DecoderTables3 tables)
    {
        TextLayoutSettings settings = new TextLayoutSettings(styleOverride);
        settings.SetIntValue(mreader.ReadInt32());
        settings.SetFloatValue(mreader.ReadSingle());
        // The count comes before the points and is passed to whichever codec the flags select.
        int num = mreader.ReadInt32();
        if (settings.GetFlag11())
        {
            settings.SetPoints(PointCodec.ReadPoints(num, mreader));
        }
        else if (settings.GetFlag14())
        {
            settings.SetPoints(PointFStreams.ReadPoints(num, mreader));
        }
        else
        {
            settings.SetPoints(PointFIO.ReadPointFArray(num, mreader));
        }

        // The ref parameter is replaced by the settings object, and Read always reports success.
        styleOverride = settings;
        return true;
    }

    public override void Write(CadEntityFlags styleOverride, BinaryWriter binaryWriter, ResourceHolder7 resources)
    {
        // Expects a TextLayoutSettings; for any other type settings is null and the next call
        // throws.
        TextLayoutSettings settings = styleOverride as TextLayoutSettings;

        binaryWriter.Write(settings.GetIntValue());
        binaryWriter.Write((float)settings.GetFloatValue());
        binaryWriter.Write(settings.GetPoints().Length);
        if (settings.GetFlag11())
        {
            PointCodec.WritePoints(settings.GetPoints(), binaryWriter);
        }
        else if (settings.GetFlag14())
        {
            PointFStreams.WritePoints(settings.GetPoints(), binaryWriter);
        }
        else
        {
            PointFIO.WritePointFArray(settings.GetPoints(), binaryWriter);
        }
    }
}
