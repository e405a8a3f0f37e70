/*
 * Writes a PathGradientBrush2 to a binary stream and rebuilds it from one. Both directions start
 * with a boolean presence flag. Each then looks up a serializer per member type in
 * FormatterRegistry and streams ten members in one fixed order: matrix, wrap mode, blends, two
 * float arrays, path, a color, a color array and two points. ReadObject must consume exactly what
 * WriteObject produced, so any change to one order has to be mirrored in the other.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class PathDataSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // A false flag alone stands for null, so ReadObject can return null without reading
        // anything more.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        PathGradientBrush2 brush;
        IBinarySerializer floatArraySerializer, pointSerializer;
        IBinarySerializer matrixSerializer = FormatterRegistry.Resolve(typeof(AffineMatrix2));
        IBinarySerializer wrapModeSerializer = FormatterRegistry.Resolve(typeof(WrapMode));
        IBinarySerializer blendSerializer = FormatterRegistry.Resolve(typeof(LayerBlend[]));
        floatArraySerializer = FormatterRegistry.Resolve(typeof(float[]));
        pointSerializer = FormatterRegistry.Resolve(typeof(PointF));
        IBinarySerializer colorSerializer = FormatterRegistry.Resolve(typeof(RgbColor));
        IBinarySerializer colorArraySerializer = FormatterRegistry.Resolve(typeof(RgbColor[]));
        IBinarySerializer pathSerializer = FormatterRegistry.Resolve(typeof(GarmenixPath));

        // A non-null value of another type throws InvalidCastException here, after the presence
        // flag has already been written.
        brush = (PathGradientBrush2)value;
        matrixSerializer.WriteObject(brush.lha(), writer);
        wrapModeSerializer.WriteObject(brush.apuj(), writer);
        blendSerializer.WriteObject(brush.adnv(), writer);
        // Both float arrays share one serializer, so only their write order, atka then adnw,
        // decides which setter receives each on read.
        floatArraySerializer.WriteObject(brush.atka(), writer);
        floatArraySerializer.WriteObject(brush.adnw(), writer);
        pathSerializer.WriteObject(brush.iti(), writer);
        colorSerializer.WriteObject(brush.aphg(), writer);
        colorArraySerializer.WriteObject(brush.aphi(), writer);
        pointSerializer.WriteObject(brush.aphh(), writer);
        pointSerializer.WriteObject(brush.itj(), writer);
    }

    public object ReadObject(BinaryReader reader)
    {
        PathGradientBrush2 result;
        IBinarySerializer floatArraySerializer, pointSerializer;

        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
        {
            return null;
        }

        IBinarySerializer matrixSerializer = FormatterRegistry.Resolve(typeof(AffineMatrix2));
        IBinarySerializer wrapModeSerializer = FormatterRegistry.Resolve(typeof(WrapMode));
        IBinarySerializer blendSerializer = FormatterRegistry.Resolve(typeof(LayerBlend[]));
        floatArraySerializer = FormatterRegistry.Resolve(typeof(float[]));
        pointSerializer = FormatterRegistry.Resolve(typeof(PointF));
        IBinarySerializer colorSerializer = FormatterRegistry.Resolve(typeof(RgbColor));
        IBinarySerializer colorArraySerializer = FormatterRegistry.Resolve(typeof(RgbColor[]));
        IBinarySerializer pathSerializer = FormatterRegistry.Resolve(typeof(GarmenixPath));

        AffineMatrix2 matrix = (AffineMatrix2)matrixSerializer.ReadObject(reader);
        WrapMode wrapMode = (WrapMode)wrapModeSerializer.ReadObject(reader);
        LayerBlend[] blends = (LayerBlend[])blendSerializer.ReadObject(reader);
        float[] firstValues = (float[])floatArraySerializer.ReadObject(reader);
        float[] secondValues = (float[])floatArraySerializer.ReadObject(reader);
        GarmenixPath path = (GarmenixPath)pathSerializer.ReadObject(reader);
        RgbColor centerColor = (RgbColor)colorSerializer.ReadObject(reader);
        RgbColor[] surroundColors = (RgbColor[])colorArraySerializer.ReadObject(reader);
        PointF centerPoint = (PointF)pointSerializer.ReadObject(reader);
        PointF focusPoint = (PointF)pointSerializer.ReadObject(reader);

        // The path and the ninth value read feed the constructor. The rest go through setters,
        // where the overloads named iti, adnv and lha are told apart only by argument type.
        result = new PathGradientBrush2(path, centerPoint);
        result.iti(centerColor);
        result.iti(surroundColors);
        result.itj(focusPoint);
        result.adnv(blends);
        // The array written from atka() is passed to adnv, while the one from adnw() goes back to
        // adnw.
        result.adnv(firstValues);
        result.adnw(secondValues);
        result.lha(matrix);
        result.lha(wrapMode);

        return result;
    }
}
