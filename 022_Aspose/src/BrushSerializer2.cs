/*
 * Serializes brushes to and from a binary stream. Each record is a presence flag, the
 * assembly-qualified type name, then the brush's own fields. Fields shared through base types
 * follow in a fixed chain: gradient base fields, then wrap mode and transform matrix, and last the
 * opacity. Colors, arrays, points, rectangles, matrices, paths and images go through serializers
 * looked up in FormatterRegistry. Each Read helper must consume fields in exactly the order its
 * Write counterpart produced them, or every later field is read at the wrong offset.
 */
using System;
using Aspose.PSD;
using Brushes = Aspose.PSD.Brushes;

internal sealed class BrushSerializer2 : IBinarySerializer
{
    /// <summary>
    /// Writes the specified object to the <see cref="T:System.IO.BinaryWriter" />.
    /// </summary>
    /// <param name="toWrite">The object to be serialized.</param>
    /// <param name="writer">The <see cref="T:System.IO.BinaryWriter" />.
    /// </param>
    public void WriteObject(object toWrite, System.IO.BinaryWriter writer)
    {
        // A null brush is encoded as a single false value with nothing after it; ReadObject
        // returns null as soon as it reads that flag.
        writer.Write(toWrite != null);
        if (toWrite == null)
            return;

        Type type = toWrite.GetType();
        // The type tests below compare exact types, so a subclass of a listed brush is not matched
        // and ends in the NotSupportedException.
        writer.Write(type.AssemblyQualifiedName);

        if (type == typeof(Brushes.SolidBrush))
        {
            WriteSolidBrush((Brushes.SolidBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.HatchBrush))
        {
            WriteHatchBrush((Brushes.HatchBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.LinearGradientBrush))
        {
            WriteLinearGradientBrush((Brushes.LinearGradientBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.LinearMulticolorGradientBrush))
        {
            WriteLinearMulticolorGradientBrush((Brushes.LinearMulticolorGradientBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.PathGradientBrush))
        {
            WritePathGradientBrush((Brushes.PathGradientBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.PathMulticolorGradientBrush))
        {
            WritePathMulticolorGradientBrush((Brushes.PathMulticolorGradientBrush)toWrite, writer);
        }
        else if (type == typeof(Brushes.TextureBrush))
        {
            WriteTextureBrush((Brushes.TextureBrush)toWrite, writer);
        }
        else
        {
            // The message is formatted with this serializer's type name and the rejected brush
            // type name.
            throw new NotSupportedException(string.Format(StringTable.DecodeString(2109624029), this.GetType().FullName, type.FullName));
        }
    }

    /// <summary>
    /// Reads an object from the <see cref="T:System.IO.BinaryReader" />.
    /// </summary>
    /// <param name="reader">The <see cref="T:System.IO.BinaryReader" />.
    /// </param>
    /// <returns>
    /// The deserialized object.
    /// </returns>
    public object ReadObject(System.IO.BinaryReader reader)
    {
        bool isNotNull = reader.ReadBoolean();
        if (!isNotNull)
            return null;

        string typeQualifedName = reader.ReadString();
        // Resolves the name that WriteObject stored. A name that matches none of the listed types
        // falls through to the exception at the end.
        Type type = Type.GetType(typeQualifedName);
        if (type == typeof(Brushes.SolidBrush))
        {
            return ReadSolidBrush(reader);
        }
        if (type == typeof(Brushes.HatchBrush))
        {
            return ReadHatchBrush(reader);
        }
        if (type == typeof(Brushes.LinearGradientBrush))
        {
            return ReadLinearGradientBrush(reader);
        }
        if (type == typeof(Brushes.LinearMulticolorGradientBrush))
        {
            return ReadLinearMulticolorGradientBrush(reader);
        }
        if (type == typeof(Brushes.PathGradientBrush))
        {
            return ReadPathGradientBrush(reader);
        }
        if (type == typeof(Brushes.PathMulticolorGradientBrush))
        {
            return ReadPathMulticolorGradientBrush(reader);
        }
        if (type == typeof(Brushes.TextureBrush))
        {
            return ReadTextureBrush(reader);
        }
        throw new NotSupportedException(string.Format(StringTable.DecodeString(2109623821), this.GetType().FullName, type.FullName));
    }

    /// <summary>
    /// Solid layout is the color followed by the opacity.
    /// </summary>
    private void WriteSolidBrush(Brushes.SolidBrush brush, System.IO.BinaryWriter writer)
    {
        FormatterRegistry.Resolve(typeof(Color)).WriteObject(brush.Color, writer);
        WriteBrushBase(brush, writer);
    }

    private void WriteHatchBrush(Brushes.HatchBrush brush, System.IO.BinaryWriter writer)
    {
        var colorSerializer = FormatterRegistry.Resolve(typeof(Color));
        colorSerializer.WriteObject(brush.ForegroundColor, writer);
        colorSerializer.WriteObject(brush.BackgroundColor, writer);
        // The hatch style is stored as its underlying int, and ReadHatchBrush casts it back.
        writer.Write((int)brush.HatchStyle);

        WriteBrushBase(brush, writer);
    }

    private void WriteLinearGradientBrush(Brushes.LinearGradientBrush brush, System.IO.BinaryWriter writer)
    {
        var colorSerializer = FormatterRegistry.Resolve(typeof(Color));
        colorSerializer.WriteObject(brush.StartColor, writer);
        colorSerializer.WriteObject(brush.EndColor, writer);
        // The blend may be null; WriteBlend writes its own presence flag first.
        WriteBlend(brush.Blend, writer);
        WriteLinearGradientBase(brush, writer);
    }

    private void WriteLinearMulticolorGradientBrush(Brushes.LinearMulticolorGradientBrush brush, System.IO.BinaryWriter writer)
    {
        // Multicolor variants store only the color blend where the single-blend variants store
        // start/end colors and a blend.
        WriteColorBlend(brush.InterpolationColors, writer);
        WriteLinearGradientBase(brush, writer);
    }

    private void WritePathGradientBrush(Brushes.PathGradientBrush brush, System.IO.BinaryWriter writer)
    {
        FormatterRegistry.Resolve(typeof(Color)).WriteObject(brush.CenterColor, writer);
        // The order is center color, surround colors, blend, then the path base fields.
        // ReadPathGradientBrush reads them back in this same order.
        FormatterRegistry.Resolve(typeof(Color[])).WriteObject(brush.SurroundColors, writer);
        WriteBlend(brush.Blend, writer);
        WritePathGradientBase(brush, writer);
    }

    private void WritePathMulticolorGradientBrush(Brushes.PathMulticolorGradientBrush brush, System.IO.BinaryWriter writer)
    {
        WriteColorBlend(brush.InterpolationColors, writer);
        WritePathGradientBase(brush, writer);
    }

    private void WriteTextureBrush(Brushes.TextureBrush brush, System.IO.BinaryWriter writer)
    {
        // The order is image, attributes, rectangle, then the transform chain; ReadTextureBrush
        // consumes them in this order.
        FormatterRegistry.Resolve(typeof(Image)).WriteObject(brush.Image, writer);
        FormatterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(brush.ImageAttributes, writer);
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(brush.ImageRectangle, writer);
        WriteTransformBrush(brush, writer);
    }

    /// <summary>
    /// The layout is rectangle, float angle, scalable flag, gamma flag, then the transform chain.
    /// </summary>
    private void WriteLinearGradientBase(Brushes.LinearGradientBrushBase brush, System.IO.BinaryWriter writer)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(brush.Rectangle, writer);
        writer.Write(brush.Angle);
        writer.Write(brush.IsAngleScalable);
        writer.Write(brush.GammaCorrection);
        WriteTransformBrush(brush, writer);
    }

    private void WritePathGradientBase(Brushes.PathGradientBrushBase brush, System.IO.BinaryWriter writer)
    {
        // Both the point array and the graphics path are written. The reader builds the brush from
        // the points when they are non-null and from the path otherwise.
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(brush.PathPoints, writer);
        FormatterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(brush.GraphicsPath, writer);
        var pointFSerializer = FormatterRegistry.Resolve(typeof(PointF));
        pointFSerializer.WriteObject(brush.CenterPoint, writer);
        pointFSerializer.WriteObject(brush.FocusScales, writer);
        WriteTransformBrush(brush, writer);
    }

    /// <summary>
    /// Wrap mode is stored as an int, then the matrix, then the opacity. Every brush except
    /// SolidBrush and HatchBrush reaches the opacity through this method.
    /// </summary>
    private void WriteTransformBrush(Brushes.TransformBrush brush, System.IO.BinaryWriter writer)
    {
        writer.Write((int)brush.WrapMode);
        FormatterRegistry.Resolve(typeof(Matrix)).WriteObject(brush.Transform, writer);
        WriteBrushBase(brush, writer);
    }

    private void WriteBrushBase(Brush brush, System.IO.BinaryWriter writer)
    {
        writer.Write(brush.Opacity);
    }

    /// <summary>
    /// A null blend costs one flag byte. Otherwise the factors and positions follow as two float
    /// arrays.
    /// </summary>
    private void WriteBlend(Blend blend, System.IO.BinaryWriter writer)
    {
        writer.Write(blend != null);
        if (blend == null)
            return;

        var arraySerializer = FormatterRegistry.Resolve(typeof(float[]));
        arraySerializer.WriteObject(blend.Factors, writer);
        arraySerializer.WriteObject(blend.Positions, writer);
    }

    private void WriteColorBlend(ColorBlend colorBlend, System.IO.BinaryWriter writer)
    {
        writer.Write(colorBlend != null);
        if (colorBlend == null)
            return;
        
        FormatterRegistry.Resolve(typeof(Color[])).WriteObject(colorBlend.Colors, writer);
        FormatterRegistry.Resolve(typeof(float[])).WriteObject(colorBlend.Positions, writer);
    }

    private Aspose.PSD.Brushes.SolidBrush ReadSolidBrush(System.IO.BinaryReader r)
    {
        // Each reader first rebuilds the brush's own leading fields. It then lets the base readers
        // fill the shared properties in the same chain order used for writing.
        var brushColor = (Aspose.PSD.Color)FormatterRegistry.Resolve(typeof(Aspose.PSD.Color)).ReadObject(r);
        var brush = new Brushes.SolidBrush(brushColor);
        ReadBrushBase(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.HatchBrush ReadHatchBrush(System.IO.BinaryReader r)
    {
        var colorSerializer = FormatterRegistry.Resolve(typeof(Aspose.PSD.Color));
        var fColor = (Aspose.PSD.Color)colorSerializer.ReadObject(r);
        var bColor = (Aspose.PSD.Color)colorSerializer.ReadObject(r);
        // The int is cast straight back to the enum, matching WriteHatchBrush.
        var hatchStyle = (Aspose.PSD.HatchStyle)r.ReadInt32();

        var brush = new Brushes.HatchBrush { ForegroundColor = fColor, BackgroundColor = bColor, HatchStyle = hatchStyle };
        ReadBrushBase(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.LinearGradientBrush ReadLinearGradientBrush(System.IO.BinaryReader r)
    {
        var colorSerializer = FormatterRegistry.Resolve(typeof(Aspose.PSD.Color));
        var sColor = (Aspose.PSD.Color)colorSerializer.ReadObject(r);
        var eColor = (Aspose.PSD.Color)colorSerializer.ReadObject(r);
        // The blend is read before the rectangle and angle because WriteLinearGradientBrush writes
        // it before WriteLinearGradientBase.
        var blend = ReadBlend(r);
        var brush = new Brushes.LinearGradientBrush { StartColor = sColor, EndColor = eColor, Blend = blend };
        ReadLinearGradientBase(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.LinearMulticolorGradientBrush ReadLinearMulticolorGradientBrush(System.IO.BinaryReader r)
    {
        var iColors = ReadColorBlend(r);
        var brush = new Brushes.LinearMulticolorGradientBrush { InterpolationColors = iColors };
        ReadLinearGradientBase(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.PathGradientBrush ReadPathGradientBrush(System.IO.BinaryReader r)
    {
        var cColor = (Aspose.PSD.Color)FormatterRegistry.Resolve(typeof(Aspose.PSD.Color)).ReadObject(r);
        var surroundColors = (Aspose.PSD.Color[])FormatterRegistry.Resolve(typeof(Aspose.PSD.Color[])).ReadObject(r);
        var blend = ReadBlend(r);
        // The points and path are read here, after the blend, because WritePathGradientBase runs
        // after WriteBlend.
        var points = (Aspose.PSD.PointF[])FormatterRegistry.Resolve(typeof(Aspose.PSD.PointF[])).ReadObject(r);
        var gp = (Aspose.PSD.GraphicsPath)FormatterRegistry.Resolve(typeof(Aspose.PSD.GraphicsPath)).ReadObject(r);
        var pointInstance = FormatterRegistry.Resolve(typeof(Aspose.PSD.PointF));
        var cPoint = (Aspose.PSD.PointF)pointInstance.ReadObject(r);
        var fScale = (Aspose.PSD.PointF)pointInstance.ReadObject(r);


        // The points take priority. If they were written as null, the brush is rebuilt from the
        // graphics path instead.
        Brushes.PathGradientBrush brush = points != null ? new Brushes.PathGradientBrush(points) : new Brushes.PathGradientBrush(gp);
        brush.CenterPoint = cPoint;
        brush.FocusScales = fScale;
        brush.CenterColor = cColor;
        // A null surround-color array leaves the brush's default in place rather than assigning
        // null.
        if (surroundColors != null)
        {
            brush.SurroundColors = surroundColors;
        }
        brush.Blend = blend;
        ReadTransformBrush(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.PathMulticolorGradientBrush ReadPathMulticolorGradientBrush(System.IO.BinaryReader r)
    {
        var iColors = ReadColorBlend(r);
        var points = (Aspose.PSD.PointF[])FormatterRegistry.Resolve(typeof(Aspose.PSD.PointF[])).ReadObject(r);
        var gp = (Aspose.PSD.GraphicsPath)FormatterRegistry.Resolve(typeof(Aspose.PSD.GraphicsPath)).ReadObject(r);
        var pointInstance = FormatterRegistry.Resolve(typeof(Aspose.PSD.PointF));
        var cPoint = (Aspose.PSD.PointF)pointInstance.ReadObject(r);
        var fScale = (Aspose.PSD.PointF)pointInstance.ReadObject(r);

        // Same rule as the single-color path brush: the points win, and the path is used only when
        // they are null.
        Brushes.PathMulticolorGradientBrush brush = points != null ? new Brushes.PathMulticolorGradientBrush(points) : new Brushes.PathMulticolorGradientBrush(gp);
        brush.CenterPoint = cPoint;
        brush.FocusScales = fScale;
        brush.InterpolationColors = iColors;
        ReadTransformBrush(brush, r);
        return brush;
    }

    private Aspose.PSD.Brushes.TextureBrush ReadTextureBrush(System.IO.BinaryReader r)
    {
        var image = (Aspose.PSD.Image)FormatterRegistry.Resolve(typeof(Aspose.PSD.Image)).ReadObject(r);
        var iAttributes = (Aspose.PSD.ImageAttributes)FormatterRegistry.Resolve(typeof(Aspose.PSD.ImageAttributes)).ReadObject(r);
        var iRectangle = (Aspose.PSD.RectangleF)FormatterRegistry.Resolve(typeof(Aspose.PSD.RectangleF)).ReadObject(r);

        // The constructor takes the rectangle before the attributes, although they were read in
        // the opposite order.
        var brush = new Brushes.TextureBrush(image, iRectangle, iAttributes);
        ReadTransformBrush(brush, r);
        return brush;
    }

    private void ReadLinearGradientBase(Brushes.LinearGradientBrushBase brush, System.IO.BinaryReader reader)
    {
        // Must stay in step with WriteLinearGradientBase: rectangle, float angle, then two
        // booleans.
        brush.Rectangle = (RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        brush.Angle = reader.ReadSingle();
        brush.IsAngleScalable = reader.ReadBoolean();
        brush.GammaCorrection = reader.ReadBoolean();
        ReadTransformBrush(brush, reader);
    }

    private void ReadTransformBrush(Brushes.TransformBrush brush, System.IO.BinaryReader reader)
    {
        brush.WrapMode = (WrapMode)reader.ReadInt32();
        var transform = (Matrix)FormatterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);
        // A null matrix leaves the brush's existing transform in place rather than assigning null.
        if (transform != null)
        {
            brush.Transform = transform;
        }
        ReadBrushBase(brush, reader);
    }

    private void ReadBrushBase(Brush brush, System.IO.BinaryReader reader)
    {
        // Opacity is the last field of every record, so any field added to a brush must come
        // before this read.
        brush.Opacity = reader.ReadSingle();
    }

    private Aspose.PSD.Blend ReadBlend(System.IO.BinaryReader reader)
    {
        // Mirrors WriteBlend: a false flag means no arrays follow, and the method returns null.
        var isNotNull = reader.ReadBoolean();
        if (!isNotNull)
            return null;
        
        var arrSerializer = FormatterRegistry.Resolve(typeof(float[]));
        var factors = (float[])arrSerializer.ReadObject(reader);
        var positions = (float[])arrSerializer.ReadObject(reader);
        return new Blend { Factors = factors, Positions = positions };
    }

    private Aspose.PSD.ColorBlend ReadColorBlend(System.IO.BinaryReader reader)
    {
        var isNotNull = reader.ReadBoolean();
        if (!isNotNull)
            return null;

        var colors = (Aspose.PSD.Color[])FormatterRegistry.Resolve(typeof(Aspose.PSD.Color[])).ReadObject(reader);
        var positions = (float[])FormatterRegistry.Resolve(typeof(float[])).ReadObject(reader);
        return new ColorBlend { Colors = colors, Positions = positions };
    }
}
