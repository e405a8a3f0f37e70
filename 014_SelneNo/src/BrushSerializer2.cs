/*
 * Writes a path gradient brush to a binary stream and rebuilds it from one. The stream holds a
 * presence flag and then ten fields, each passed to the serializer the registry returns for that
 * field's type. The stream carries no field tags, so ReadObject must read the fields in exactly
 * the order WriteObject writes them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class BrushSerializer2 : IBinarySerializer
{
    public void WriteObject(object p_value, BinaryWriter p_writer)
    {
        // A leading boolean marks null. A false flag ends the record, so ReadObject reads only
        // that one byte and returns null.
        p_writer.Write(p_value != null);
        if (p_value == null)
        {
            return;
        }

        // Serializers are looked up again on every call, one per field type. Both float arrays use
        // the same serializer, and so do both points.
        IBinarySerializer transformSerializer = ConverterRegistry.Resolve(typeof(TransformMatrix));
        IBinarySerializer wrapModeSerializer = ConverterRegistry.Resolve(typeof(WrapMode));
        IBinarySerializer stopsSerializer = ConverterRegistry.Resolve(typeof(GradientStop2[]));
        IBinarySerializer floatsSerializer = ConverterRegistry.Resolve(typeof(float[]));
        IBinarySerializer pointSerializer = ConverterRegistry.Resolve(typeof(PointF));
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(ArgbColor));
        IBinarySerializer colorsSerializer = ConverterRegistry.Resolve(typeof(ArgbColor[]));
        IBinarySerializer pathSerializer = ConverterRegistry.Resolve(typeof(CompositeShape));

        // A non-null value of any other type fails this cast with InvalidCastException, and by
        // then the presence flag has already been written.
        var brush = (PathGradientBrushData)p_value;
        // The order of these writes is the binary layout. ReadObject reads the same ten values in
        // the same sequence, so any reordering or added field has to change both methods.
        transformSerializer.WriteObject(brush.GetTransform(), p_writer);
        wrapModeSerializer.WriteObject(brush.GetWrapMode(), p_writer);
        stopsSerializer.WriteObject(brush.GetInterpolationColors(), p_writer);
        floatsSerializer.WriteObject(brush.GetBlendFactors(), p_writer);
        floatsSerializer.WriteObject(brush.GetBlendPositions(), p_writer);
        pathSerializer.WriteObject(brush.Path, p_writer);
        colorSerializer.WriteObject(brush.CenterColor, p_writer);
        colorsSerializer.WriteObject(brush.SurroundColors, p_writer);
        pointSerializer.WriteObject(brush.CenterPoint, p_writer);
        pointSerializer.WriteObject(brush.FocusScales, p_writer);
    }

    public object ReadObject(BinaryReader p_reader)
    {
        if (!p_reader.ReadBoolean())
        {
            return null;
        }

        IBinarySerializer transformSerializer = ConverterRegistry.Resolve(typeof(TransformMatrix));
        IBinarySerializer wrapModeSerializer = ConverterRegistry.Resolve(typeof(WrapMode));
        IBinarySerializer stopsSerializer = ConverterRegistry.Resolve(typeof(GradientStop2[]));
        IBinarySerializer floatsSerializer = ConverterRegistry.Resolve(typeof(float[]));
        IBinarySerializer pointSerializer = ConverterRegistry.Resolve(typeof(PointF));
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(ArgbColor));
        IBinarySerializer colorsSerializer = ConverterRegistry.Resolve(typeof(ArgbColor[]));
        IBinarySerializer pathSerializer = ConverterRegistry.Resolve(typeof(CompositeShape));

        // Every field is read before the brush is built, because the constructor needs the path
        // and center point, and those come late in the stream.
        TransformMatrix transform = (TransformMatrix)transformSerializer.ReadObject(p_reader);
        WrapMode wrapMode = (WrapMode)wrapModeSerializer.ReadObject(p_reader);
        GradientStop2[] interpolationColors = (GradientStop2[])stopsSerializer.ReadObject(p_reader);
        float[] blendFactors = (float[])floatsSerializer.ReadObject(p_reader);
        float[] blendPositions = (float[])floatsSerializer.ReadObject(p_reader);
        CompositeShape path = (CompositeShape)pathSerializer.ReadObject(p_reader);
        ArgbColor centerColor = (ArgbColor)colorSerializer.ReadObject(p_reader);
        ArgbColor[] surroundColors = (ArgbColor[])colorsSerializer.ReadObject(p_reader);
        PointF centerPoint = (PointF)pointSerializer.ReadObject(p_reader);
        PointF focusScales = (PointF)pointSerializer.ReadObject(p_reader);

        var result = new PathGradientBrushData(path, centerPoint)
        {
            CenterColor = centerColor,
            SurroundColors = surroundColors,
            FocusScales = focusScales
        };

        // The remaining state is set after construction, including the transform and wrap mode
        // even though they were read first.
        result.SetInterpolationColors(interpolationColors);
        result.SetBlendFactors(blendFactors);
        result.SetBlendPositions(blendPositions);
        result.SetTransform(transform);
        result.SetWrapMode(wrapMode);
        return result;
    }
}
