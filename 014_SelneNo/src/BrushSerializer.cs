/*
 * Converts brushes to a binary stream and back. Each record is a presence flag, the brush's
 * assembly-qualified type name, and then the fields for that brush kind. Nested values such as
 * colors, points, rectangles, matrices, images and arrays go to serializers looked up in
 * ConverterRegistry. WriteObject and ReadObject pick a matching pair of helpers by exact type.
 * Each helper chain ends in shared layers: a linear or path gradient base, then the transform
 * layer (wrap mode and matrix), then opacity last. Readers must consume fields in exactly the
 * order the writers emit them, so a change on one side must be mirrored on the other.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Brushes;

internal sealed class BrushSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // A false flag alone encodes null, and nothing else follows for this value; ReadObject
        // returns null on reading it.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        Type type = value.GetType();
        // The name is stored so that ReadObject can resolve it with Type.GetType before choosing
        // which reader to run.
        writer.Write(type.AssemblyQualifiedName);
        // Matching uses exact type equality, so a subclass of a listed brush is not matched and
        // reaches the NotSupportedException below.
        if (type == typeof(SolidBrush))
        {
            WriteSolidBrush((SolidBrush)value, writer);
            return;
        }

        if (type == typeof(HatchBrush))
        {
            WriteHatchBrush((HatchBrush)value, writer);
            return;
        }

        if (type == typeof(LinearGradientBrush))
        {
            WriteLinearGradientBrush((LinearGradientBrush)value, writer);
            return;
        }

        if (type == typeof(LinearMulticolorGradientBrush))
        {
            WriteLinearMulticolorGradientBrush((LinearMulticolorGradientBrush)value, writer);
            return;
        }

        if (type == typeof(PathGradientBrush))
        {
            WritePathGradientBrush((PathGradientBrush)value, writer);
            return;
        }

        if (type == typeof(PathMulticolorGradientBrush))
        {
            WritePathMulticolorGradientBrush((PathMulticolorGradientBrush)value, writer);
            return;
        }

        if (type == typeof(TextureBrush))
        {
            WriteTextureBrush((TextureBrush)value, writer);
            return;
        }

        // By this point the flag and the type name have already been written to the stream.
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312512077), GetType().FullName, type.FullName));
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Resolves the name written by WriteObject; the same exact-type chain then picks the
        // reader that mirrors the writer.
        Type type = Type.GetType(reader.ReadString());
        if (type == typeof(SolidBrush))
        {
            return ReadSolidBrush(reader);
        }

        if (type == typeof(HatchBrush))
        {
            return ReadHatchBrush(reader);
        }

        if (type == typeof(LinearGradientBrush))
        {
            return ReadLinearGradientBrush(reader);
        }

        if (type == typeof(LinearMulticolorGradientBrush))
        {
            return ReadLinearMulticolorGradientBrush(reader);
        }

        if (type == typeof(PathGradientBrush))
        {
            return ReadPathGradientBrush(reader);
        }

        if (type == typeof(PathMulticolorGradientBrush))
        {
            return ReadPathMulticolorGradientBrush(reader);
        }

        if (type == typeof(TextureBrush))
        {
            return ReadTextureBrush(reader);
        }

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312512029), GetType().FullName, type.FullName));
    }

    private void WriteSolidBrush(SolidBrush brush, BinaryWriter writer)
    {
        // The color goes first because ReadSolidBrush needs it for the constructor before it reads
        // the opacity.
        ConverterRegistry.Resolve(typeof(Color)).WriteObject(brush.Color, writer);
        WriteBrushBase(brush, writer);
    }

    private void WriteHatchBrush(HatchBrush brush, BinaryWriter writer)
    {
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(Color));
        colorSerializer.WriteObject(brush.ForegroundColor, writer);
        colorSerializer.WriteObject(brush.BackgroundColor, writer);
        // The hatch style is stored as its integer value and cast back on read without any range
        // check.
        writer.Write((int)brush.HatchStyle);
        WriteBrushBase(brush, writer);
    }

    private void WriteLinearGradientBrush(LinearGradientBrush brush, BinaryWriter writer)
    {
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(Color));
        colorSerializer.WriteObject(brush.StartColor, writer);
        colorSerializer.WriteObject(brush.EndColor, writer);
        // WriteBlend writes its own presence flag, so a null Blend costs one byte and round-trips
        // as null.
        WriteBlend(brush.Blend, writer);
        WriteLinearGradientBase(brush, writer);
    }

    private void WriteLinearMulticolorGradientBrush(LinearMulticolorGradientBrush brush, BinaryWriter writer)
    {
        WriteColorBlend(brush.InterpolationColors, writer);
        WriteLinearGradientBase(brush, writer);
    }

    private void WritePathGradientBrush(PathGradientBrush brush, BinaryWriter writer)
    {
        ConverterRegistry.Resolve(typeof(Color)).WriteObject(brush.CenterColor, writer);
        // Surround colors go through the Color[] serializer; on read they are assigned back only
        // when non-null.
        ConverterRegistry.Resolve(typeof(Color[])).WriteObject(brush.SurroundColors, writer);
        WriteBlend(brush.Blend, writer);
        WritePathGradientBase(brush, writer);
    }

    private void WritePathMulticolorGradientBrush(PathMulticolorGradientBrush brush, BinaryWriter writer)
    {
        WriteColorBlend(brush.InterpolationColors, writer);
        WritePathGradientBase(brush, writer);
    }

    private void WriteTextureBrush(TextureBrush brush, BinaryWriter writer)
    {
        ConverterRegistry.Resolve(typeof(Image)).WriteObject(brush.Image, writer);
        // A texture record is image, attributes and rectangle, then the transform layer; it has no
        // gradient base.
        ConverterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(brush.ImageAttributes, writer);
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(brush.ImageRectangle, writer);
        WriteTransformBrush(brush, writer);
    }

    private void WriteLinearGradientBase(LinearGradientBrushBase brush, BinaryWriter writer)
    {
        // Field order here (rectangle, angle, scalable flag, gamma flag) must match
        // ReadLinearGradientBase.
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(brush.Rectangle, writer);
        writer.Write(brush.Angle);
        writer.Write(brush.IsAngleScalable);
        writer.Write(brush.GammaCorrection);
        WriteTransformBrush(brush, writer);
    }

    private void WritePathGradientBase(PathGradientBrushBase brush, BinaryWriter writer)
    {
        // Both the point array and the graphics path are written; the reader uses the points when
        // they come back non-null and otherwise falls back to the path.
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(brush.PathPoints, writer);
        ConverterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(brush.GraphicsPath, writer);
        IBinarySerializer pointSerializer = ConverterRegistry.Resolve(typeof(PointF));
        pointSerializer.WriteObject(brush.CenterPoint, writer);
        // FocusScales is a PointF too, so the same point serializer writes both values.
        pointSerializer.WriteObject(brush.FocusScales, writer);
        WriteTransformBrush(brush, writer);
    }

    private void WriteTransformBrush(TransformBrush brush, BinaryWriter writer)
    {
        // The wrap mode is stored as an int and cast back to WrapMode on read.
        writer.Write((int)brush.WrapMode);
        ConverterRegistry.Resolve(typeof(Matrix)).WriteObject(brush.Transform, writer);
        WriteBrushBase(brush, writer);
    }

    private void WriteBrushBase(Brush brush, BinaryWriter writer)
    {
        // Opacity is the last field of every brush record and is read back with ReadSingle.
        writer.Write(brush.Opacity);
    }

    private void WriteBlend(Blend blend, BinaryWriter writer)
    {
        // The presence flag lets a null blend round-trip; when false, no factors or positions
        // follow.
        writer.Write(blend != null);
        if (blend == null)
        {
            return;
        }

        IBinarySerializer floatsSerializer = ConverterRegistry.Resolve(typeof(float[]));
        // Factors are written before positions, and ReadBlend reads them in that same order.
        floatsSerializer.WriteObject(blend.Factors, writer);
        floatsSerializer.WriteObject(blend.Positions, writer);
    }

    private void WriteColorBlend(ColorBlend colorBlend, BinaryWriter writer)
    {
        // Same presence-flag scheme as WriteBlend, with colors written before positions.
        writer.Write(colorBlend != null);
        if (colorBlend == null)
        {
            return;
        }

        ConverterRegistry.Resolve(typeof(Color[])).WriteObject(colorBlend.Colors, writer);
        ConverterRegistry.Resolve(typeof(float[])).WriteObject(colorBlend.Positions, writer);
    }

    private SolidBrush ReadSolidBrush(BinaryReader reader)
    {
        // The color is read first because the constructor needs it; opacity follows as the
        // record's last field.
        SolidBrush brush = new SolidBrush((Color)ConverterRegistry.Resolve(typeof(Color)).ReadObject(reader));
        ReadBrushBase(brush, reader);
        return brush;
    }

    private HatchBrush ReadHatchBrush(BinaryReader reader)
    {
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(Color));
        Color foregroundColor = (Color)colorSerializer.ReadObject(reader);
        Color backgroundColor = (Color)colorSerializer.ReadObject(reader);
        HatchStyle hatchStyle = (HatchStyle)reader.ReadInt32();
        HatchBrush brush = new HatchBrush
        {
            ForegroundColor = foregroundColor,
            BackgroundColor = backgroundColor,
            HatchStyle = hatchStyle
        };
        // The hatch fields are set in the initializer before the opacity, which is the last value
        // in the stream.
        ReadBrushBase(brush, reader);
        return brush;
    }

    private LinearGradientBrush ReadLinearGradientBrush(BinaryReader reader)
    {
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(Color));
        Color startColor = (Color)colorSerializer.ReadObject(reader);
        Color endColor = (Color)colorSerializer.ReadObject(reader);
        // ReadBlend consumes its own presence flag, so a blend written as null comes back as null
        // and is assigned as is.
        Blend blend = ReadBlend(reader);
        LinearGradientBrush brush = new LinearGradientBrush
        {
            StartColor = startColor,
            EndColor = endColor,
            Blend = blend
        };
        ReadLinearGradientBase(brush, reader);
        return brush;
    }

    private LinearMulticolorGradientBrush ReadLinearMulticolorGradientBrush(BinaryReader reader)
    {
        ColorBlend colorBlend = ReadColorBlend(reader);
        LinearMulticolorGradientBrush brush = new LinearMulticolorGradientBrush();
        // A null color blend from the stream is assigned unchanged.
        brush.InterpolationColors = colorBlend;
        ReadLinearGradientBase(brush, reader);
        return brush;
    }

    private PathGradientBrush ReadPathGradientBrush(BinaryReader reader)
    {
        Color centerColor = (Color)ConverterRegistry.Resolve(typeof(Color)).ReadObject(reader);
        Color[] surroundColors = (Color[])ConverterRegistry.Resolve(typeof(Color[])).ReadObject(reader);
        Blend blend = ReadBlend(reader);
        PointF[] pathPoints = (PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(reader);
        GraphicsPath graphicsPath = (GraphicsPath)ConverterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(reader);
        IBinarySerializer pointSerializer = ConverterRegistry.Resolve(typeof(PointF));
        PointF centerPoint = (PointF)pointSerializer.ReadObject(reader);
        PointF focusScales = (PointF)pointSerializer.ReadObject(reader);
        // Both the points and the path were read before this choice so the stream stays aligned;
        // for example, points written as null select the GraphicsPath constructor.
        PathGradientBrush brush = pathPoints != null ? new PathGradientBrush(pathPoints) : new PathGradientBrush(graphicsPath);
        brush.CenterPoint = centerPoint;
        brush.FocusScales = focusScales;
        brush.CenterColor = centerColor;
        // When the surround colors come back null, the brush keeps whatever surround colors its
        // constructor gave it.
        if (surroundColors != null)
        {
            brush.SurroundColors = surroundColors;
        }

        brush.Blend = blend;
        ReadTransformBrush(brush, reader);
        return brush;
    }

    private PathMulticolorGradientBrush ReadPathMulticolorGradientBrush(BinaryReader reader)
    {
        ColorBlend colorBlend = ReadColorBlend(reader);
        PointF[] pathPoints = (PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(reader);
        GraphicsPath graphicsPath = (GraphicsPath)ConverterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(reader);
        IBinarySerializer pointSerializer = ConverterRegistry.Resolve(typeof(PointF));
        PointF centerPoint = (PointF)pointSerializer.ReadObject(reader);
        PointF focusScales = (PointF)pointSerializer.ReadObject(reader);
        // The same choice applies as in ReadPathGradientBrush: non-null points win, and otherwise
        // the path read just before is used.
        PathMulticolorGradientBrush brush = pathPoints != null ? new PathMulticolorGradientBrush(pathPoints) : new PathMulticolorGradientBrush(graphicsPath);
        brush.CenterPoint = centerPoint;
        brush.FocusScales = focusScales;
        brush.InterpolationColors = colorBlend;
        ReadTransformBrush(brush, reader);
        return brush;
    }

    private TextureBrush ReadTextureBrush(BinaryReader reader)
    {
        Image image = (Image)ConverterRegistry.Resolve(typeof(Image)).ReadObject(reader);
        ImageAttributes imageAttributes = (ImageAttributes)ConverterRegistry.Resolve(typeof(ImageAttributes)).ReadObject(reader);
        RectangleF imageRectangle = (RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        // The constructor takes the rectangle before the attributes, which differs from the order
        // in the stream, but both were already read into locals.
        TextureBrush brush = new TextureBrush(image, imageRectangle, imageAttributes);
        ReadTransformBrush(brush, reader);
        return brush;
    }

    private void ReadLinearGradientBase(LinearGradientBrushBase brush, BinaryReader reader)
    {
        // These reads mirror WriteLinearGradientBase field for field, including the transform and
        // opacity reached through ReadTransformBrush.
        brush.Rectangle = (RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        brush.Angle = reader.ReadSingle();
        brush.IsAngleScalable = reader.ReadBoolean();
        brush.GammaCorrection = reader.ReadBoolean();
        ReadTransformBrush(brush, reader);
    }

    private void ReadTransformBrush(TransformBrush brush, BinaryReader reader)
    {
        brush.WrapMode = (WrapMode)reader.ReadInt32();
        Matrix transform = (Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);
        // A null matrix leaves the brush's existing transform in place instead of assigning null.
        if (transform != null)
        {
            brush.Transform = transform;
        }

        ReadBrushBase(brush, reader);
    }

    private void ReadBrushBase(Brush brush, BinaryReader reader)
    {
        // Opacity is the final value of every record; it is read after all the other layers.
        brush.Opacity = reader.ReadSingle();
    }

    private Blend ReadBlend(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        IBinarySerializer floatsSerializer = ConverterRegistry.Resolve(typeof(float[]));
        float[] factors = (float[])floatsSerializer.ReadObject(reader);
        float[] positions = (float[])floatsSerializer.ReadObject(reader);
        // Factors and positions are assigned as read, including null arrays if the float[]
        // serializer returned them.
        Blend blend = new Blend();
        blend.Factors = factors;
        blend.Positions = positions;
        return blend;
    }

    private ColorBlend ReadColorBlend(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        Color[] colors = (Color[])ConverterRegistry.Resolve(typeof(Color[])).ReadObject(reader);
        float[] positions = (float[])ConverterRegistry.Resolve(typeof(float[])).ReadObject(reader);
        // The colors and positions are set as read, with no check that their lengths match.
        return new ColorBlend { Colors = colors, Positions = positions };
    }
}
