/// <summary>
/// Registers binary write/read pairs and serializer objects with FormatterRegistry. One
/// BrushSerializer2 is shared by every brush type and one PsdObjectSerializer by the
/// drawing-operation types. Each Read method must consume exactly what its Write method wrote, in
/// the same order. Font and Matrix begin with a presence flag where false means null. Point,
/// PointF, Size, SizeF and Rectangle begin with IsEmpty, where true means no fields follow and
/// Empty is returned. Color is one ARGB Int32, RectangleF is four floats with no flag, and Matrix
/// is read back as six floats.
/// </summary>
internal static class PsdTypeSerializers
{
    public static void RegisterSerializers()
    {
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Color>(new FormatterRegistry.WriteDelegate(WriteColor), new FormatterRegistry.ReadDelegate(ReadColor));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Font>(new FormatterRegistry.WriteDelegate(WriteFont), new FormatterRegistry.ReadDelegate(ReadFont));
        FormatterRegistry.Register<global::Aspose.PSD.CustomLineCap>(new CustomLineCapSerializer());
        FormatterRegistry.Register<global::Aspose.PSD.Pen>(new PenSerializer());
        BrushSerializer2 value = new BrushSerializer2();
        FormatterRegistry.Register<global::Aspose.PSD.Brush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.SolidBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.HatchBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.LinearGradientBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.LinearMulticolorGradientBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.PathGradientBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.PathMulticolorGradientBrush>(value);
        FormatterRegistry.Register<global::Aspose.PSD.Brushes.TextureBrush>(value);
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Matrix>(new FormatterRegistry.WriteDelegate(WriteMatrix), new FormatterRegistry.ReadDelegate(ReadMatrix));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Point>(new FormatterRegistry.WriteDelegate(WritePoint), new FormatterRegistry.ReadDelegate(ReadPoint));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.PointF>(new FormatterRegistry.WriteDelegate(WritePointF), new FormatterRegistry.ReadDelegate(ReadPointF));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Size>(new FormatterRegistry.WriteDelegate(WriteSize), new FormatterRegistry.ReadDelegate(ReadSize));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.SizeF>(new FormatterRegistry.WriteDelegate(WriteSizeF), new FormatterRegistry.ReadDelegate(ReadSizeF));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.Rectangle>(new FormatterRegistry.WriteDelegate(WriteRectangle), new FormatterRegistry.ReadDelegate(ReadRectangle));
        FormatterRegistry.RegisterDelegates<global::Aspose.PSD.RectangleF>(new FormatterRegistry.WriteDelegate(WriteRectangleF), new FormatterRegistry.ReadDelegate(ReadRectangleF));
        FormatterRegistry.Register<global::Aspose.PSD.GraphicsPath>(new StringFormatSerializer());
        FormatterRegistry.Register<global::Aspose.PSD.Region>(new RegionSerializer());
        FormatterRegistry.Register<global::Aspose.PSD.StringFormat>(new StringFormatObjectSerializer());
        FormatterRegistry.Register<global::Aspose.PSD.ImageAttributes>(new ImageAttributesSerializer());
        FormatterRegistry.Register<global::Aspose.PSD.Image>(new ImageSerializer());
        PsdObjectSerializer value2 = new PsdObjectSerializer();
        FormatterRegistry.Register<BackgroundFiller>(value2);
        FormatterRegistry.Register<ArcShape>(value2);
        FormatterRegistry.Register<BezierShape>(value2);
        FormatterRegistry.Register<ClosedCurveRenderer>(value2);
        FormatterRegistry.Register<CurveShape>(value2);
        FormatterRegistry.Register<EllipseShape3>(value2);
        FormatterRegistry.Register<ImageDrawOperation>(value2);
        FormatterRegistry.Register<ImageEffect>(value2);
        FormatterRegistry.Register<ImageAdjustmentVariant>(value2);
        FormatterRegistry.Register<ImageAdjustmentAlternate>(value2);
        FormatterRegistry.Register<LineShape>(value2);
        FormatterRegistry.Register<PathShape2>(value2);
        FormatterRegistry.Register<PieShape>(value2);
        FormatterRegistry.Register<PointsShape>(value2);
        FormatterRegistry.Register<RectangleBounds>(value2);
        FormatterRegistry.Register<TextRenderer>(value2);
        FormatterRegistry.Register<TextItemVariant>(value2);
        FormatterRegistry.Register<FilledPath>(value2);
        FormatterRegistry.Register<EllipseShape2>(value2);
        FormatterRegistry.Register<PathFill>(value2);
        FormatterRegistry.Register<PieShapeRenderer>(value2);
        FormatterRegistry.Register<PolygonFill>(value2);
        FormatterRegistry.Register<RectangleFillRenderer>(value2);
        FormatterRegistry.Register<RegionFillStyle>(value2);
        FormatterRegistry.Register<TransformFilter>(value2);
        FormatterRegistry.Register<global::Aspose.PSD.Effects.ClipRegion>(value2);
    }

    private static void WriteColor(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.Color color = (global::Aspose.PSD.Color)obj;
        writer.Write(color.ToArgb());
    }

    private static object ReadColor(System.IO.BinaryReader reader)
    {
        return global::Aspose.PSD.Color.FromArgb(reader.ReadInt32());
    }

    private static void WriteFont(object obj, System.IO.BinaryWriter writer)
    {
        if (obj == null)
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        global::Aspose.PSD.Font font = (global::Aspose.PSD.Font)obj;
        writer.Write(font.Name);
        writer.Write(font.Size);
        writer.Write((int)font.Style);
        writer.Write((int)font.Unit);
        writer.Write((int)font.CharacterSet);
    }

    private static object ReadFont(System.IO.BinaryReader reader)
    {
        bool flag = reader.ReadBoolean();
        if (!flag)
        {
            return null;
        }
        string familyName = reader.ReadString();
        float emSize = reader.ReadSingle();
        global::Aspose.PSD.FontStyle style = (global::Aspose.PSD.FontStyle)reader.ReadInt32();
        global::Aspose.PSD.GraphicsUnit unit = (global::Aspose.PSD.GraphicsUnit)reader.ReadInt32();
        global::Aspose.PSD.CharacterSet charSet = (global::Aspose.PSD.CharacterSet)reader.ReadInt32();
        return new global::Aspose.PSD.Font(familyName, emSize, style, unit, charSet);
    }

    private static void WriteMatrix(object obj, System.IO.BinaryWriter writer)
    {
        if (obj == null)
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        global::Aspose.PSD.Matrix matrix = (global::Aspose.PSD.Matrix)obj;
        writer.Write(matrix.M11);
        writer.Write(matrix.M12);
        writer.Write(matrix.M21);
        writer.Write(matrix.M22);
        writer.Write(matrix.M31);
        writer.Write(matrix.M32);
    }

    private static object ReadMatrix(System.IO.BinaryReader reader)
    {
        bool flag = reader.ReadBoolean();
        if (!flag)
        {
            return null;
        }
        float m = reader.ReadSingle();
        float m2 = reader.ReadSingle();
        float m3 = reader.ReadSingle();
        float m4 = reader.ReadSingle();
        float m5 = reader.ReadSingle();
        float m6 = reader.ReadSingle();
        return new global::Aspose.PSD.Matrix(m, m2, m3, m4, m5, m6);
    }

    private static void WritePoint(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.Point point = (global::Aspose.PSD.Point)obj;
        writer.Write(point.IsEmpty);
        if (!point.IsEmpty)
        {
            writer.Write(point.X);
            writer.Write(point.Y);
        }
    }

    private static object ReadPoint(System.IO.BinaryReader reader)
    {
        if (reader.ReadBoolean())
        {
            return global::Aspose.PSD.Point.Empty;
        }
        int x = reader.ReadInt32();
        int y = reader.ReadInt32();
        return new global::Aspose.PSD.Point(x, y);
    }

    private static void WritePointF(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.PointF pointF = (global::Aspose.PSD.PointF)obj;
        writer.Write(pointF.IsEmpty);
        if (!pointF.IsEmpty)
        {
            writer.Write(pointF.X);
            writer.Write(pointF.Y);
        }
    }

    private static object ReadPointF(System.IO.BinaryReader reader)
    {
        if (reader.ReadBoolean())
        {
            return global::Aspose.PSD.PointF.Empty;
        }
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        return new global::Aspose.PSD.PointF(x, y);
    }

    private static void WriteSize(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.Size size = (global::Aspose.PSD.Size)obj;
        writer.Write(size.IsEmpty);
        if (!size.IsEmpty)
        {
            writer.Write(size.Width);
            writer.Write(size.Height);
        }
    }

    private static object ReadSize(System.IO.BinaryReader reader)
    {
        if (reader.ReadBoolean())
        {
            return global::Aspose.PSD.Size.Empty;
        }
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        return new global::Aspose.PSD.Size(width, height);
    }

    private static void WriteSizeF(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.SizeF sizeF = (global::Aspose.PSD.SizeF)obj;
        writer.Write(sizeF.IsEmpty);
        if (!sizeF.IsEmpty)
        {
            writer.Write(sizeF.Width);
            writer.Write(sizeF.Height);
        }
    }

    private static object ReadSizeF(System.IO.BinaryReader reader)
    {
        if (reader.ReadBoolean())
        {
            return global::Aspose.PSD.SizeF.Empty;
        }
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        return new global::Aspose.PSD.SizeF(width, height);
    }

    private static void WriteRectangle(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.Rectangle rectangle = (global::Aspose.PSD.Rectangle)obj;
        writer.Write(rectangle.IsEmpty);
        if (!rectangle.IsEmpty)
        {
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }
    }

    private static object ReadRectangle(System.IO.BinaryReader reader)
    {
        if (reader.ReadBoolean())
        {
            return global::Aspose.PSD.Rectangle.Empty;
        }
        int x = reader.ReadInt32();
        int y = reader.ReadInt32();
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        return new global::Aspose.PSD.Rectangle(x, y, width, height);
    }

    private static void WriteRectangleF(object obj, System.IO.BinaryWriter writer)
    {
        global::Aspose.PSD.RectangleF rectangleF = (global::Aspose.PSD.RectangleF)obj;
        writer.Write(rectangleF.X);
        writer.Write(rectangleF.Y);
        writer.Write(rectangleF.Width);
        writer.Write(rectangleF.Height);
    }

    private static object ReadRectangleF(System.IO.BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        return new global::Aspose.PSD.RectangleF(x, y, width, height);
    }
}
