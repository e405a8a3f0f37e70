/*
 * Writes and reads HatchBrushData as a presence flag followed by the hatch style, the foreground
 * color and the background color. The style and the colors are written by serializers that
 * FormatterRegistry returns for HatchStyle and RgbColor. ReadObject must read the fields in the
 * same order WriteObject wrote them. A null value writes only false and reads back as null.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class HatchBrushSerializer : IBinarySerializer
{
    public HatchBrushSerializer()
    {
    }

    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        IBinarySerializer colorSerializer = FormatterRegistry.Resolve(typeof(RgbColor));
        IBinarySerializer styleSerializer = FormatterRegistry.Resolve(typeof(HatchStyle));
        // A non-null value that is not HatchBrushData makes this cast throw InvalidCastException,
        // after the true flag has already been written.
        HatchBrushData brush = (HatchBrushData)value;

        styleSerializer.WriteObject(brush.GetHatchStyle(), writer);
        colorSerializer.WriteObject(brush.GetForegroundColor(), writer);
        colorSerializer.WriteObject(brush.GetBackgroundColor(), writer);
    }

    public object ReadObject(BinaryReader reader)
    {
        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
        {
            return null;
        }

        IBinarySerializer colorSerializer = FormatterRegistry.Resolve(typeof(RgbColor));
        IBinarySerializer styleSerializer = FormatterRegistry.Resolve(typeof(HatchStyle));

        // The order must match WriteObject exactly: style, then foreground, then background.
        // Swapping the two colors would give no error and simply exchange them.
        HatchStyle style = (HatchStyle)styleSerializer.ReadObject(reader);
        RgbColor foreground = (RgbColor)colorSerializer.ReadObject(reader);
        RgbColor background = (RgbColor)colorSerializer.ReadObject(reader);
        return new HatchBrushData(style, foreground, background);
    }
}
