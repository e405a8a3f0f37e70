/*
 * Writes a hatch brush as a presence flag followed, when the brush is non-null, by its hatch style
 * and two ArgbColor values. Each value is written by the serializer the registry resolves for its
 * type. Deserialize reads the same sequence and returns null when the flag is false.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class HatchBrushSerializer2 : ISerializer
{
    public HatchBrushSerializer2() { }

    public void Serialize(object value, BinaryWriter writer)
    {
        writer.Write(value != null);

        if (value == null)
            return;

        ISerializer pointFF =
            SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));

        ISerializer hatchFF =
            SerializerRegistry2.ResolveSerializer(typeof(HatchStyle));

        // A value that is not a HatchBrush2 throws here, after the presence flag has already been
        // written to the stream.
        HatchBrush2 style = (HatchBrush2)value;
        hatchFF.Serialize(style.GetHatchStyle(), writer);
        pointFF.Serialize(style.GetForeBrush(), writer);
        pointFF.Serialize(style.GetBackBrush(), writer);
    }

    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
            return null;

        ISerializer pointFF =
            SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));

        HatchStyle hatchStyle = (HatchStyle)SerializerRegistry2
            .ResolveSerializer(typeof(HatchStyle)).Deserialize(reader);

        ArgbColor background = (ArgbColor)pointFF.Deserialize(reader);
        ArgbColor foreground = (ArgbColor)pointFF.Deserialize(reader);
        return new HatchBrush2(hatchStyle, background, foreground);
    }
}
