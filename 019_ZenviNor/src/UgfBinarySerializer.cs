/*
 * Serializes a LinearGradientFill. A presence flag comes first, then transform, owner, segments,
 * scales, offsets, bounds, start and end colors, the reversed flag, the angle, and start and end
 * points. Each nested value goes through the converter SerializerRegistry3 returns for its type.
 * Read consumes the fields in exactly this order. It builds the fill from the points and colors
 * and applies the rest through setters.
 */
using System.IO;

/// <summary>Writes and reads a linear gradient fill.</summary>
internal sealed class UgfBinarySerializer : IBinarySerializer
{
    public void Write(object value, BinaryWriter writer)
    {
        // The leading bool lets null round-trip: false is written alone, and Read returns null
        // after reading it.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        // Converters are looked up on every call. Scales and offsets share the float[] converter,
        // and both colors share one converter, as do both points.
        IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer ownerSerializer = SerializerRegistry3.GetConverter(typeof(WrapMode2));
        IBinarySerializer segmentSerializer = SerializerRegistry3.GetConverter(typeof(UnitScaleInfo[]));
        IBinarySerializer floatsSerializer = SerializerRegistry3.GetConverter(typeof(float[]));
        IBinarySerializer boundsSerializer = SerializerRegistry3.GetConverter(typeof(FloatRect));
        IBinarySerializer pointSerializer = SerializerRegistry3.GetConverter(typeof(Offset2D));
        IBinarySerializer colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        // Any non-null value that is not a LinearGradientFill makes this cast throw.
        LinearGradientFill fill = (LinearGradientFill)value;
        transformSerializer.Write(fill.GetTransform(), writer);
        ownerSerializer.Write(fill.GetOwner(), writer);
        segmentSerializer.Write(fill.GetSegments(), writer);
        floatsSerializer.Write(fill.GetScales(), writer);
        floatsSerializer.Write(fill.GetOffsets(), writer);
        boundsSerializer.Write(fill.GetBounds(), writer);
        colorSerializer.Write(fill.GetStartColor(), writer);
        colorSerializer.Write(fill.GetEndColor(), writer);
        // The reversed flag and the angle are written directly as a bool and a double, matching
        // ReadBoolean and ReadDouble in Read.
        writer.Write(fill.IsReversed());
        writer.Write(fill.GetAngle());
        pointSerializer.Write(fill.GetStartPoint(), writer);
        pointSerializer.Write(fill.GetEndPoint(), writer);
    }

    public object Read(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer ownerSerializer = SerializerRegistry3.GetConverter(typeof(WrapMode2));
        IBinarySerializer segmentSerializer = SerializerRegistry3.GetConverter(typeof(UnitScaleInfo[]));
        IBinarySerializer floatsSerializer = SerializerRegistry3.GetConverter(typeof(float[]));
        IBinarySerializer boundsSerializer = SerializerRegistry3.GetConverter(typeof(FloatRect));
        IBinarySerializer pointSerializer = SerializerRegistry3.GetConverter(typeof(Offset2D));
        IBinarySerializer colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        // Each read mirrors one write in Write. Adding or moving a field needs the same change in
        // both, or every later field is read from the wrong bytes.
        Transform2 transform = (Transform2)transformSerializer.Read(reader);
        WrapMode2 owner = (WrapMode2)ownerSerializer.Read(reader);
        UnitScaleInfo[] segments = (UnitScaleInfo[])segmentSerializer.Read(reader);
        float[] scales = (float[])floatsSerializer.Read(reader);
        float[] offsets = (float[])floatsSerializer.Read(reader);
        FloatRect bounds = (FloatRect)boundsSerializer.Read(reader);
        ArgbColor3 startColor = (ArgbColor3)colorSerializer.Read(reader);
        ArgbColor3 endColor = (ArgbColor3)colorSerializer.Read(reader);
        bool reversed = reader.ReadBoolean();
        double angle = reader.ReadDouble();
        Offset2D startPoint = (Offset2D)pointSerializer.Read(reader);
        Offset2D endPoint = (Offset2D)pointSerializer.Read(reader);
        // Points and colors go to the constructor. The angle, reversed flag, bounds, segments,
        // scales, offsets, transform and owner are set afterwards from the stored values.
        LinearGradientFill fill = new LinearGradientFill(startPoint, endPoint, startColor, endColor);
        fill.SetAngle(angle);
        fill.SetReversed(reversed);
        fill.SetBounds(bounds);
        fill.SetSegments(segments);
        fill.SetScales(scales);
        fill.SetOffsets(offsets);
        fill.SetTransform(transform);
        fill.SetOwner(owner);
        return fill;
    }
}
