/*
 * Writes and reads a PathGradientFill as binary. A leading boolean marks whether an object
 * follows, and then ten fields go through converters looked up by type from SerializerRegistry3.
 * Read must consume the fields in exactly the order Write emits them, because nothing in the
 * stream names them. Read rebuilds the fill from its path data and focus point and then applies
 * the remaining fields through setters.
 */
using System.IO;

internal sealed class DrawingStateSerializer : IBinarySerializer
{
    public void Write(object obj, BinaryWriter writer)
    {
        // Presence flag: false means a null object was written and nothing else follows for it.
        writer.Write(obj != null);

        if (obj == null)
            return;

        // Converters are looked up on every call. The float[] converter serves both scales and
        // offsets, and the Offset2D converter serves both focus point and bounds.
        IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer ownerSerializer = SerializerRegistry3.GetConverter(typeof(WrapMode2));
        IBinarySerializer segmentsSerializer = SerializerRegistry3.GetConverter(typeof(UnitScaleInfo[]));
        IBinarySerializer floatsSerializer = SerializerRegistry3.GetConverter(typeof(float[]));
        IBinarySerializer offsetSerializer = SerializerRegistry3.GetConverter(typeof(Offset2D));
        IBinarySerializer colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        IBinarySerializer colorsSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3[]));
        IBinarySerializer pathSerializer = SerializerRegistry3.GetConverter(typeof(ShapeGroup));
        // A non-null object that isn't a PathGradientFill throws InvalidCastException here, after
        // the presence flag has already been written.
        PathGradientFill fill = (PathGradientFill)obj;
        // This sequence is the wire format: transform, owner, segments, scales, offsets, path,
        // center color, surround colors, focus point, bounds.
        transformSerializer.Write(fill.GetTransform(), writer);
        ownerSerializer.Write(fill.GetOwner(), writer);
        segmentsSerializer.Write(fill.GetSegments(), writer);
        floatsSerializer.Write(fill.GetScales(), writer);
        floatsSerializer.Write(fill.GetOffsets(), writer);
        pathSerializer.Write(fill.GetPathData(), writer);
        colorSerializer.Write(fill.GetCenterColor(), writer);
        colorsSerializer.Write(fill.GetSurroundColors(), writer);
        offsetSerializer.Write(fill.GetFocusPoint(), writer);
        offsetSerializer.Write(fill.GetBoundsRect(), writer);
    }

    public object Read(BinaryReader reader)
    {
        // A false flag returns null without reading anything further.
        if (!reader.ReadBoolean())
            return null;

        IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer ownerSerializer = SerializerRegistry3.GetConverter(typeof(WrapMode2));
        IBinarySerializer segmentsSerializer = SerializerRegistry3.GetConverter(typeof(UnitScaleInfo[]));
        IBinarySerializer floatsSerializer = SerializerRegistry3.GetConverter(typeof(float[]));
        IBinarySerializer offsetSerializer = SerializerRegistry3.GetConverter(typeof(Offset2D));
        IBinarySerializer colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        IBinarySerializer colorsSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3[]));
        IBinarySerializer pathSerializer = SerializerRegistry3.GetConverter(typeof(ShapeGroup));
        // Each read mirrors the corresponding Write call, so reordering either side misaligns
        // every field after the change.
        Transform2 transform = (Transform2)transformSerializer.Read(reader);
        WrapMode2 owner = (WrapMode2)ownerSerializer.Read(reader);
        UnitScaleInfo[] segments = (UnitScaleInfo[])segmentsSerializer.Read(reader);
        float[] scales = (float[])floatsSerializer.Read(reader);
        float[] offsets = (float[])floatsSerializer.Read(reader);
        ShapeGroup pathData = (ShapeGroup)pathSerializer.Read(reader);
        ArgbColor3 centerColor = (ArgbColor3)colorSerializer.Read(reader);
        ArgbColor3[] surroundColors = (ArgbColor3[])colorsSerializer.Read(reader);
        Offset2D focusPoint = (Offset2D)offsetSerializer.Read(reader);
        Offset2D boundsRect = (Offset2D)offsetSerializer.Read(reader);
        // Path data and focus point are fixed at construction. Everything else is applied
        // afterwards through setters.
        PathGradientFill fill = new PathGradientFill(pathData, focusPoint);

        fill.SetCenterColor(centerColor);
        fill.SetSurroundColors(surroundColors);
        fill.SetBoundsRect(boundsRect);
        fill.SetSegments(segments);
        fill.SetScales(scales);
        fill.SetOffsets(offsets);
        fill.SetTransform(transform);
        fill.SetOwner(owner);
        return fill;
    }
}
