/*
 * Writes a brush to a BinaryWriter and reads it back. Serialize and Deserialize pick a branch by
 * the brush's exact runtime type. Each record is a presence flag, the assembly-qualified type
 * name, then the brush fields. Specific fields come first, then shared tails in a fixed chain:
 * linear or path gradient base, then wrap mode and transform, then opacity last. Colors,
 * rectangles, points, arrays, matrices, paths and images go through serializers that
 * SerializerRegistry2 resolves by type. Each Deserialize* method must read fields in the same
 * order its Serialize* counterpart writes them, or every later field shifts.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Brushes;

/// <summary>
/// Serializes brushes to and from binary form.
/// </summary>
internal sealed class BrushSerializer2 : ISerializer
{
    public BrushSerializer2()
    {
    }

    public void Serialize(object value, BinaryWriter writer)
    {
        // A null brush produces only this false flag, so a null record is a single boolean in the
        // stream.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        Type type = value.GetType();
        // The name lets Deserialize choose the matching branch. Comparisons below use exact types,
        // so an instance of a class derived from one of these brushes matches no branch.
        writer.Write(type.AssemblyQualifiedName);
        if (type == typeof(SolidBrush))
        {
            SerializeSolidBrush((SolidBrush)value, writer);
            return;
        }

        if (type == typeof(HatchBrush))
        {
            SerializeHatchBrush((HatchBrush)value, writer);
            return;
        }

        if (type == typeof(LinearGradientBrush))
        {
            SerializeLinearGradientBrush((LinearGradientBrush)value, writer);
            return;
        }

        if (type == typeof(LinearMulticolorGradientBrush))
        {
            SerializeLinearMulticolorGradientBrush((LinearMulticolorGradientBrush)value, writer);
            return;
        }

        if (type == typeof(PathGradientBrush))
        {
            SerializePathGradientBrush((PathGradientBrush)value, writer);
            return;
        }

        if (type == typeof(PathMulticolorGradientBrush))
        {
            SerializePathMulticolorGradientBrush((PathMulticolorGradientBrush)value, writer);
            return;
        }

        if (type == typeof(TextureBrush))
        {
            SerializeTextureBrush((TextureBrush)value, writer);
            return;
        }

        // The flag and type name are already in the stream when this is thrown.
        throw new NotSupportedException(string.Format(StringTable.GetString(1522913031), GetType().FullName, type.FullName));
    }

    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // The name resolved here is the one written by Serialize. Each branch below mirrors a
        // branch in Serialize with the same exact-type test.
        Type type = Type.GetType(reader.ReadString());
        if (type == typeof(SolidBrush))
        {
            return DeserializeSolidBrush(reader);
        }

        if (type == typeof(HatchBrush))
        {
            return DeserializeHatchBrush(reader);
        }

        if (type == typeof(LinearGradientBrush))
        {
            return DeserializeLinearGradientBrush(reader);
        }

        if (type == typeof(LinearMulticolorGradientBrush))
        {
            return DeserializeLinearMulticolorGradientBrush(reader);
        }

        if (type == typeof(PathGradientBrush))
        {
            return DeserializePathGradientBrush(reader);
        }

        if (type == typeof(PathMulticolorGradientBrush))
        {
            return DeserializePathMulticolorGradientBrush(reader);
        }

        if (type == typeof(TextureBrush))
        {
            return DeserializeTextureBrush(reader);
        }

        throw new NotSupportedException(string.Format(StringTable.GetString(1522913207), GetType().FullName, type.FullName));
    }

    private void SerializeSolidBrush(SolidBrush brush, BinaryWriter writer)
    {
        // Solid layout is the Color record followed by the opacity float.
        SerializerRegistry2.ResolveSerializer(typeof(Color)).Serialize(brush.Color, writer);
        SerializeBrush(brush, writer);
    }

    private void SerializeHatchBrush(HatchBrush brush, BinaryWriter writer)
    {
        ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(Color));
        colorSerializer.Serialize(brush.ForegroundColor, writer);
        colorSerializer.Serialize(brush.BackgroundColor, writer);
        // The enum is stored as its int value and restored by casting the result of ReadInt32.
        writer.Write((int)brush.HatchStyle);
        SerializeBrush(brush, writer);
    }

    private void SerializeLinearGradientBrush(LinearGradientBrush brush, BinaryWriter writer)
    {
        ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(Color));
        colorSerializer.Serialize(brush.StartColor, writer);
        colorSerializer.Serialize(brush.EndColor, writer);
        // The blend carries its own presence flag, so a null Blend costs one boolean.
        SerializeBlend(brush.Blend, writer);
        SerializeLinearGradientBase(brush, writer);
    }

    private void SerializeLinearMulticolorGradientBrush(LinearMulticolorGradientBrush brush, BinaryWriter writer)
    {
        // Multicolor brushes store only the ColorBlend; start and end colors are not written for
        // them.
        SerializeColorBlend(brush.InterpolationColors, writer);
        SerializeLinearGradientBase(brush, writer);
    }

    private void SerializePathGradientBrush(PathGradientBrush brush, BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(Color)).Serialize(brush.CenterColor, writer);
        // The array goes through the Color[] serializer. On reading, a null array leaves the
        // brush's constructor-set surround colors in place.
        SerializerRegistry2.ResolveSerializer(typeof(Color[])).Serialize(brush.SurroundColors, writer);
        SerializeBlend(brush.Blend, writer);
        SerializePathGradientBase(brush, writer);
    }

    private void SerializePathMulticolorGradientBrush(PathMulticolorGradientBrush brush, BinaryWriter writer)
    {
        SerializeColorBlend(brush.InterpolationColors, writer);
        SerializePathGradientBase(brush, writer);
    }

    private void SerializeTextureBrush(TextureBrush brush, BinaryWriter writer)
    {
        // Texture layout is image, image attributes, image rectangle, then wrap mode, transform
        // and opacity from SerializeTransformBrush.
        SerializerRegistry2.ResolveSerializer(typeof(Image)).Serialize(brush.Image, writer);
        SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Serialize(brush.ImageAttributes, writer);
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(brush.ImageRectangle, writer);
        SerializeTransformBrush(brush, writer);
    }

    /// <summary>
    /// Shared tail for both linear brush kinds: rectangle, angle, the IsAngleScalable and
    /// GammaCorrection flags, then the transform-brush fields.
    /// </summary>
    private void SerializeLinearGradientBase(LinearGradientBrushBase brush, BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(brush.Rectangle, writer);
        writer.Write(brush.Angle);
        writer.Write(brush.IsAngleScalable);
        writer.Write(brush.GammaCorrection);
        SerializeTransformBrush(brush, writer);
    }

    private void SerializePathGradientBase(PathGradientBrushBase brush, BinaryWriter writer)
    {
        // PathPoints and GraphicsPath are both written. On reading, non-null points take
        // precedence and the path is used only when the points are null.
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(brush.PathPoints, writer);
        SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Serialize(brush.GraphicsPath, writer);
        ISerializer pointSerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        pointSerializer.Serialize(brush.CenterPoint, writer);
        // FocusScales is a PointF, so it reuses the point serializer right after CenterPoint.
        pointSerializer.Serialize(brush.FocusScales, writer);
        SerializeTransformBrush(brush, writer);
    }

    private void SerializeTransformBrush(TransformBrush brush, BinaryWriter writer)
    {
        // Wrap mode is an int, and the transform goes through the Matrix serializer. Opacity then
        // closes every brush record.
        writer.Write((int)brush.WrapMode);
        SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Serialize(brush.Transform, writer);
        SerializeBrush(brush, writer);
    }

    private void SerializeBrush(Brush brush, BinaryWriter writer)
    {
        // The value is read back with ReadSingle in DeserializeBrush.
        writer.Write(brush.Opacity);
    }

    private void SerializeBlend(Blend blend, BinaryWriter writer)
    {
        // Factors are written before positions; DeserializeBlend reads them in that order.
        writer.Write(blend != null);
        if (blend == null)
        {
            return;
        }

        ISerializer floatsSerializer = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        floatsSerializer.Serialize(blend.Factors, writer);
        floatsSerializer.Serialize(blend.Positions, writer);
    }

    private void SerializeColorBlend(ColorBlend colorBlend, BinaryWriter writer)
    {
        writer.Write(colorBlend != null);
        if (colorBlend == null)
        {
            return;
        }

        SerializerRegistry2.ResolveSerializer(typeof(Color[])).Serialize(colorBlend.Colors, writer);
        SerializerRegistry2.ResolveSerializer(typeof(float[])).Serialize(colorBlend.Positions, writer);
    }

    private SolidBrush DeserializeSolidBrush(BinaryReader reader)
    {
        // The color is read first because the constructor needs it; opacity follows.
        var brush = new SolidBrush((Color)SerializerRegistry2.ResolveSerializer(typeof(Color)).Deserialize(reader));
        DeserializeBrush(brush, reader);
        return brush;
    }

    private HatchBrush DeserializeHatchBrush(BinaryReader reader)
    {
        ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(Color));
        Color foregroundColor = (Color)colorSerializer.Deserialize(reader);
        Color backgroundColor = (Color)colorSerializer.Deserialize(reader);
        HatchStyle hatchStyle = (HatchStyle)reader.ReadInt32();
        // All three values are read before the brush is built, because the stream holds them ahead
        // of opacity.
        var brush = new HatchBrush
        {
            ForegroundColor = foregroundColor,
            BackgroundColor = backgroundColor,
            HatchStyle = hatchStyle
        };
        DeserializeBrush(brush, reader);
        return brush;
    }

    private LinearGradientBrush DeserializeLinearGradientBrush(BinaryReader reader)
    {
        ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(Color));
        Color startColor = (Color)colorSerializer.Deserialize(reader);
        Color endColor = (Color)colorSerializer.Deserialize(reader);
        // The blend sits between the colors and the linear base fields, matching
        // SerializeLinearGradientBrush.
        Blend blend = DeserializeBlend(reader);
        var brush = new LinearGradientBrush
        {
            StartColor = startColor,
            EndColor = endColor,
            Blend = blend
        };
        DeserializeLinearGradientBase(brush, reader);
        return brush;
    }

    private LinearMulticolorGradientBrush DeserializeLinearMulticolorGradientBrush(BinaryReader reader)
    {
        ColorBlend interpolationColors = DeserializeColorBlend(reader);
        var brush = new LinearMulticolorGradientBrush { InterpolationColors = interpolationColors };
        DeserializeLinearGradientBase(brush, reader);
        return brush;
    }

    private PathGradientBrush DeserializePathGradientBrush(BinaryReader reader)
    {
        Color centerColor = (Color)SerializerRegistry2.ResolveSerializer(typeof(Color)).Deserialize(reader);
        Color[] surroundColors = (Color[])SerializerRegistry2.ResolveSerializer(typeof(Color[])).Deserialize(reader);
        Blend blend = DeserializeBlend(reader);
        // Every path base value is read before construction because the constructor needs either
        // the points or the path. Only wrap mode, transform and opacity are read afterwards, in
        // DeserializeTransformBrush.
        PointF[] pathPoints = (PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader);
        GraphicsPath graphicsPath = (GraphicsPath)SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Deserialize(reader);
        ISerializer pointSerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        PointF centerPoint = (PointF)pointSerializer.Deserialize(reader);
        PointF focusScales = (PointF)pointSerializer.Deserialize(reader);

        // For example, a brush written with a points array is rebuilt from those points even
        // though a GraphicsPath record was also stored.
        PathGradientBrush brush = pathPoints != null
            ? new PathGradientBrush(pathPoints)
            : new PathGradientBrush(graphicsPath);
        brush.CenterPoint = centerPoint;
        brush.FocusScales = focusScales;
        brush.CenterColor = centerColor;
        // A null array keeps whatever surround colors the constructor assigned.
        if (surroundColors != null)
        {
            brush.SurroundColors = surroundColors;
        }

        brush.Blend = blend;
        DeserializeTransformBrush(brush, reader);
        return brush;
    }

    private PathMulticolorGradientBrush DeserializePathMulticolorGradientBrush(BinaryReader reader)
    {
        ColorBlend interpolationColors = DeserializeColorBlend(reader);
        PointF[] pathPoints = (PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader);
        GraphicsPath graphicsPath = (GraphicsPath)SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Deserialize(reader);
        ISerializer pointSerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        PointF centerPoint = (PointF)pointSerializer.Deserialize(reader);
        PointF focusScales = (PointF)pointSerializer.Deserialize(reader);

        // Construction follows the same rule as the single-color path brush: points first,
        // otherwise the path.
        PathMulticolorGradientBrush brush = pathPoints != null
            ? new PathMulticolorGradientBrush(pathPoints)
            : new PathMulticolorGradientBrush(graphicsPath);
        brush.CenterPoint = centerPoint;
        brush.FocusScales = focusScales;
        brush.InterpolationColors = interpolationColors;
        DeserializeTransformBrush(brush, reader);
        return brush;
    }

    private TextureBrush DeserializeTextureBrush(BinaryReader reader)
    {
        Image image = (Image)SerializerRegistry2.ResolveSerializer(typeof(Image)).Deserialize(reader);
        ImageAttributes imageAttributes = (ImageAttributes)SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Deserialize(reader);
        RectangleF imageRectangle = (RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader);
        // Attributes were read before the rectangle, but the constructor takes the rectangle
        // second.
        var brush = new TextureBrush(image, imageRectangle, imageAttributes);
        DeserializeTransformBrush(brush, reader);
        return brush;
    }

    private void DeserializeLinearGradientBase(LinearGradientBrushBase brush, BinaryReader reader)
    {
        brush.Rectangle = (RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader);
        brush.Angle = reader.ReadSingle();
        brush.IsAngleScalable = reader.ReadBoolean();
        brush.GammaCorrection = reader.ReadBoolean();
        // Called after the linear base fields, so the stream position matches
        // SerializeLinearGradientBase.
        DeserializeTransformBrush(brush, reader);
    }

    private void DeserializeTransformBrush(TransformBrush brush, BinaryReader reader)
    {
        // The int is cast straight to WrapMode, mirroring the write at 190.
        brush.WrapMode = (WrapMode)reader.ReadInt32();
        Matrix transform = (Matrix)SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Deserialize(reader);
        // A null transform leaves the brush's existing transform unchanged.
        if (transform != null)
        {
            brush.Transform = transform;
        }

        DeserializeBrush(brush, reader);
    }

    private void DeserializeBrush(Brush brush, BinaryReader reader)
    {
        // Opacity is the final value of every brush record, so a Deserialize* call ends here.
        brush.Opacity = reader.ReadSingle();
    }

    private Blend DeserializeBlend(BinaryReader reader)
    {
        // A false flag means the blend was null and no arrays follow.
        if (!reader.ReadBoolean())
        {
            return null;
        }

        ISerializer floatsSerializer = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        float[] factors = (float[])floatsSerializer.Deserialize(reader);
        float[] positions = (float[])floatsSerializer.Deserialize(reader);
        // The two arrays are assigned as read, with no length check between them.
        return new Blend { Factors = factors, Positions = positions };
    }

    private ColorBlend DeserializeColorBlend(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Colors are read before positions, matching SerializeColorBlend.
        Color[] colors = (Color[])SerializerRegistry2.ResolveSerializer(typeof(Color[])).Deserialize(reader);
        float[] positions = (float[])SerializerRegistry2.ResolveSerializer(typeof(float[])).Deserialize(reader);
        return new ColorBlend { Colors = colors, Positions = positions };
    }
}
