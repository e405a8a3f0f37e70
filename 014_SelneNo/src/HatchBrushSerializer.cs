using System.Drawing.Drawing2D;
using System.IO;

internal sealed class HatchBrushSerializer : IBinarySerializer
{
    public void WriteObject(object property, BinaryWriter writer)
    {
        // A presence flag comes first so ReadObject can return null without reading further.
        writer.Write(property != null);

        if (property == null)
            return;

        var xColor = ConverterRegistry.Resolve(typeof(ArgbColor));
        var xHatchStyle = ConverterRegistry.Resolve(typeof(HatchStyle));

        var data = (HatchPattern)property;
        // Written as style, foreground, background. ReadObject reads in the same order, so both
        // must change together.
        xHatchStyle.WriteObject(data.GetHatchStyle(), writer);
        xColor.WriteObject(data.GetForegroundColor(), writer);
        xColor.WriteObject(data.GetBackgroundColor(), writer);
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
            return null;

        var xColor = ConverterRegistry.Resolve(typeof(ArgbColor));

        var style = (HatchStyle)ConverterRegistry.Resolve(typeof(HatchStyle)).ReadObject(reader);
        var foreground = (ArgbColor)xColor.ReadObject(reader);
        var background = (ArgbColor)xColor.ReadObject(reader);

        return new HatchPattern(style, foreground, background);
    }
}
