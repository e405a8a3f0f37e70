/*
 * Serializes a GradientStop2 as a presence flag, then its color through the serializer registered
 * for ArgbColor, then its position.
 */
using SelneNo;

internal sealed class WeightedPointSerializer : IBinarySerializer
{
    public void WriteObject(object value, System.IO.BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(ArgbColor));
        GradientStop2 stop = (GradientStop2)value;
        colorSerializer.WriteObject(stop.GetColor(), writer);
        writer.Write(stop.GetPosition());
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Reading follows the same order (flag, color, position), with the position read as a
        // single-precision float.
        ArgbColor color = (ArgbColor)ConverterRegistry.Resolve(typeof(ArgbColor)).ReadObject(reader);
        float position = reader.ReadSingle();
        GradientStop2 stop = new GradientStop2(color, position);
        return stop;
    }
}
