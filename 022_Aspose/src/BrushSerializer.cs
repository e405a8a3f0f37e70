/*
 * Writes a gradient brush to a flat binary record and reads it back. A leading boolean marks
 * whether a brush is present. The brush's properties then go through per-type serializers taken
 * from FormatterRegistry, while the gamma flag and the angle are written directly. ReadObject must
 * read the fields in exactly the order WriteObject wrote them. It then rebuilds the brush from its
 * two points and two colors and applies the other properties through setters.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Binary serializer for gradient brushes
/// </summary>
internal sealed class BrushSerializer : IBinarySerializer
{
    /// <summary>
    /// Writes the brush to the binary writer
    /// </summary>
    /// <param name="instance">instance</param>
    /// <param name="writer">writer</param>
    public void WriteObject(object instance, BinaryWriter writer)
    {
        // The presence flag is written even for null, so a reader can always read one boolean
        // first; a null brush produces only this single byte.
        writer.Write(instance != null);
        if (instance == null)
        {
            return;
        }

        // Serializers are looked up by each field's static type; one resolved instance serves
        // every field of that type, such as both float arrays and both colors.
        var central = FormatterRegistry.Resolve(typeof(AffineMatrix2));
        var wrapModeQuavalior = FormatterRegistry.Resolve(typeof(WrapMode));
        var colorQuavalior = FormatterRegistry.Resolve(typeof(LayerBlend[]));
        var fQuavalior = FormatterRegistry.Resolve(typeof(float[]));
        var rfQuavalior = FormatterRegistry.Resolve(typeof(RectangleF));
        var pQuavalior = FormatterRegistry.Resolve(typeof(PointF));
        var rgbQuavalior = FormatterRegistry.Resolve(typeof(RgbColor));

        var brush = (GradientBrush)instance;

        // The field order here is the wire format: transform, wrap mode, blend, blend factors,
        // blend positions, rectangle, start color, end color, gamma flag, angle, start point, end
        // point.
        central.WriteObject(brush.GetTransform(), writer);
        wrapModeQuavalior.WriteObject(brush.GetWrapMode(), writer);
        colorQuavalior.WriteObject(brush.GetBlend(), writer);
        fQuavalior.WriteObject(brush.GetBlendFactors(), writer);
        fQuavalior.WriteObject(brush.GetBlendPositions(), writer);
        rfQuavalior.WriteObject(brush.GetRectangle(), writer);
        rgbQuavalior.WriteObject(brush.GetStartColor(), writer);
        rgbQuavalior.WriteObject(brush.GetEndColor(), writer);
        // These two values bypass the registry and are written as raw primitives. ReadObject reads
        // them back with ReadBoolean and ReadDouble, so the written types must stay in step with
        // those calls.
        writer.Write(brush.GetGammaCorrection());
        writer.Write(brush.GetAngle());
        pQuavalior.WriteObject(brush.GetStartPoint(), writer);
        pQuavalior.WriteObject(brush.GetEndPoint(), writer);
    }

    /// <summary>
    /// Reads the brush from the binary reader
    /// </summary>
    /// <param name="reader">reader</param>
    /// <returns>Brush object</returns>
    public object ReadObject(BinaryReader reader)
    {
        // A false flag means a null brush was written and nothing else follows.
        var exists = reader.ReadBoolean();
        if (!exists)
        {
            return null;
        }

        var central = FormatterRegistry.Resolve(typeof(AffineMatrix2));
        var wrapModeQuavalior = FormatterRegistry.Resolve(typeof(WrapMode));
        var colorQuavalior = FormatterRegistry.Resolve(typeof(LayerBlend[]));
        var fQuavalior = FormatterRegistry.Resolve(typeof(float[]));
        var rfQuavalior = FormatterRegistry.Resolve(typeof(RectangleF));
        var pQuavalior = FormatterRegistry.Resolve(typeof(PointF));
        var rgbQuavalior = FormatterRegistry.Resolve(typeof(RgbColor));

        // The reads mirror the write order one to one; swapping any two calls would misalign every
        // later field.
        var transform = (AffineMatrix2)central.ReadObject(reader);
        var wrapMode = (WrapMode)wrapModeQuavalior.ReadObject(reader);
        var blend = (LayerBlend[])colorQuavalior.ReadObject(reader);
        var pattern = (float[])fQuavalior.ReadObject(reader);
        var positions = (float[])fQuavalior.ReadObject(reader);
        var rect = (RectangleF)rfQuavalior.ReadObject(reader);
        var startColor = (RgbColor)rgbQuavalior.ReadObject(reader);
        var endColor = (RgbColor)rgbQuavalior.ReadObject(reader);
        var hs = reader.ReadBoolean();
        var angle = reader.ReadDouble();
        var pt1 = (PointF)pQuavalior.ReadObject(reader);
        var pt2 = (PointF)pQuavalior.ReadObject(reader);
        // The constructor takes only the points and colors; everything else read above is applied
        // afterwards through setters.
        var brush = new GradientBrush(pt1, pt2, startColor, endColor);
        
        brush.SetAngle(angle);
        brush.SetGammaCorrection(hs);
        brush.SetRectangle(rect);
        brush.SetBlend(blend);
        brush.SetBlendFactors(pattern);
        brush.SetBlendPositions(positions);
        brush.SetTransform(transform);
        brush.SetWrapMode(wrapMode);
        return brush;
    }
}
