/*
 * Registers binary writer and reader pairs with ConverterRegistry for GDI+ value types, fonts,
 * matrices, brushes and drawing objects, either as inline delegates or as serializer instances.
 * Each delegate pair must read fields in exactly the order it wrote them, since the stream carries
 * no field names. Font and Matrix lead with a presence flag for null, while the point, size and
 * Rectangle types lead with an IsEmpty flag and skip their values when it is set. Several types
 * share one serializer instance, so that instance receives objects of each type it is registered
 * for.
 */
using System.IO;
using SelneNo;
using SelneNo.Brushes;

internal static class GraphicsSerializerRegistry
{
    /// <summary>
    /// Must run before any of these types is written or read through ConverterRegistry.
    /// </summary>
    public static void RegisterSerializers()
    {
        // Stores a colour as one 32-bit ARGB integer and rebuilds it with FromArgb, so a named
        // colour comes back as a plain ARGB colour with the same channel values.
        ConverterRegistry.RegisterDelegates<Color>(delegate (object c, BinaryWriter w)
        {
            Color color = (Color)c;
            w.Write(color.ToArgb());
        }, (BinaryReader r) => Color.FromArgb(r.ReadInt32()));
        // Layout is a presence flag, the name as a length-prefixed string, the size as a float,
        // then style, unit and character set as ints; a null font writes only false.
        ConverterRegistry.RegisterDelegates<Font>(delegate (object f, BinaryWriter w)
        {
            if (f == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);
            Font font = (Font)f;
            w.Write(font.Name);
            w.Write(font.Size);
            w.Write((int)font.Style);
            w.Write((int)font.Unit);
            w.Write((int)font.CharacterSet);
        }, delegate (BinaryReader r)
        {
            if (!r.ReadBoolean())
            {
                return null;
            }
            // C# evaluates arguments left to right, so these reads happen in the same order as the
            // writes above.
            return new Font(r.ReadString(), r.ReadSingle(), (FontStyle)r.ReadInt32(), (GraphicsUnit)r.ReadInt32(), (CharacterSet)r.ReadInt32());
        });
        ConverterRegistry.Register<CustomLineCap>(new CustomLineCapSerializer());
        ConverterRegistry.Register<Pen>(new PenSerializer());
        // One BrushSerializer instance is registered for the base Brush type and for every
        // concrete brush type listed below.
        BrushSerializer brushSerializer = new BrushSerializer();
        ConverterRegistry.Register<Brush>(brushSerializer);
        ConverterRegistry.Register<SolidBrush>(brushSerializer);
        ConverterRegistry.Register<HatchBrush>(brushSerializer);
        ConverterRegistry.Register<LinearGradientBrush>(brushSerializer);
        ConverterRegistry.Register<LinearMulticolorGradientBrush>(brushSerializer);
        ConverterRegistry.Register<PathGradientBrush>(brushSerializer);
        ConverterRegistry.Register<PathMulticolorGradientBrush>(brushSerializer);
        ConverterRegistry.Register<TextureBrush>(brushSerializer);
        // Writes the six affine elements M11 to M32 after a presence flag, and the reader passes
        // them to the Matrix constructor in that same order.
        ConverterRegistry.RegisterDelegates<Matrix>(delegate (object mtx, BinaryWriter w)
        {
            if (mtx == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);
            Matrix matrix = (Matrix)mtx;
            w.Write(matrix.M11);
            w.Write(matrix.M12);
            w.Write(matrix.M21);
            w.Write(matrix.M22);
            w.Write(matrix.M31);
            w.Write(matrix.M32);
        }, delegate (BinaryReader r)
        {
            if (!r.ReadBoolean())
            {
                return null;
            }
            return new Matrix(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        });
        // Here the flag is IsEmpty, so true means no coordinates follow: Point(0, 0) writes just
        // true and reads back as Point.Empty, while Point(3, 4) writes false, 3, 4.
        ConverterRegistry.RegisterDelegates<Point>(delegate (object pt, BinaryWriter w)
        {
            Point point = (Point)pt;
            w.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                w.Write(point.X);
                w.Write(point.Y);
            }
        }, delegate (BinaryReader r)
        {
            if (r.ReadBoolean())
            {
                return Point.Empty;
            }
            return new Point(r.ReadInt32(), r.ReadInt32());
        });
        ConverterRegistry.RegisterDelegates<PointF>(delegate (object pt, BinaryWriter w)
        {
            PointF point = (PointF)pt;
            w.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                w.Write(point.X);
                w.Write(point.Y);
            }
        }, delegate (BinaryReader r)
        {
            if (r.ReadBoolean())
            {
                return PointF.Empty;
            }
            return new PointF(r.ReadSingle(), r.ReadSingle());
        });
        // Same IsEmpty scheme as the points: Size(0, 0) writes only the flag, and Size(10, 5)
        // writes false, 10, 5.
        ConverterRegistry.RegisterDelegates<Size>(delegate (object sz, BinaryWriter w)
        {
            Size size = (Size)sz;
            w.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                w.Write(size.Width);
                w.Write(size.Height);
            }
        }, delegate (BinaryReader r)
        {
            if (r.ReadBoolean())
            {
                return Size.Empty;
            }
            return new Size(r.ReadInt32(), r.ReadInt32());
        });
        ConverterRegistry.RegisterDelegates<SizeF>(delegate (object sz, BinaryWriter w)
        {
            SizeF size = (SizeF)sz;
            w.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                w.Write(size.Width);
                w.Write(size.Height);
            }
        }, delegate (BinaryReader r)
        {
            if (r.ReadBoolean())
            {
                return SizeF.Empty;
            }
            return new SizeF(r.ReadSingle(), r.ReadSingle());
        });
        // Rectangle.IsEmpty is true only when all four values are zero, so Rectangle(0, 0, 0, 5)
        // still writes the flag followed by all four ints.
        ConverterRegistry.RegisterDelegates<Rectangle>(delegate (object rc, BinaryWriter w)
        {
            Rectangle rect = (Rectangle)rc;
            w.Write(rect.IsEmpty);
            if (!rect.IsEmpty)
            {
                w.Write(rect.X);
                w.Write(rect.Y);
                w.Write(rect.Width);
                w.Write(rect.Height);
            }
        }, delegate (BinaryReader r)
        {
            if (r.ReadBoolean())
            {
                return Rectangle.Empty;
            }
            return new Rectangle(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
        });
        // Unlike Rectangle, no flag is written: all four floats always go to the stream, and the
        // reader expects exactly four.
        ConverterRegistry.RegisterDelegates<RectangleF>(delegate (object rc, BinaryWriter w)
        {
            RectangleF rect = (RectangleF)rc;
            w.Write(rect.X);
            w.Write(rect.Y);
            w.Write(rect.Width);
            w.Write(rect.Height);
        }, (BinaryReader r) => new RectangleF(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()));
        // The remaining GDI+ types use dedicated serializer objects rather than inline delegates.
        ConverterRegistry.Register<GraphicsPath>(new FormatSerializer());
        ConverterRegistry.Register<Region>(new RegionReader());
        ConverterRegistry.Register<StringFormat>(new StringFormatSerializer());
        ConverterRegistry.Register<ImageAttributes>(new ImageAttributesSerializer());
        ConverterRegistry.Register<Image>(new ImageSerializer3());
        // A single GraphicsSerializer is registered for every drawing and state type below, so it
        // receives objects of many different classes.
        GraphicsSerializer graphicsSerializer = new GraphicsSerializer();
        ConverterRegistry.Register<ImageFiller>(graphicsSerializer);
        ConverterRegistry.Register<ArcGraphic>(graphicsSerializer);
        ConverterRegistry.Register<BezierSegment2>(graphicsSerializer);
        ConverterRegistry.Register<PolygonDrawer>(graphicsSerializer);
        ConverterRegistry.Register<CurvePrimitive>(graphicsSerializer);
        ConverterRegistry.Register<EllipseShape2>(graphicsSerializer);
        ConverterRegistry.Register<ImageBlockRenderer>(graphicsSerializer);
        ConverterRegistry.Register<ImageDrawing>(graphicsSerializer);
        ConverterRegistry.Register<RasterImageDrawer>(graphicsSerializer);
        ConverterRegistry.Register<ImageDrawer>(graphicsSerializer);
        ConverterRegistry.Register<LineSegment4>(graphicsSerializer);
        ConverterRegistry.Register<PathShape>(graphicsSerializer);
        ConverterRegistry.Register<PieShape2>(graphicsSerializer);
        ConverterRegistry.Register<PolygonShape3>(graphicsSerializer);
        ConverterRegistry.Register<RectangleShape3>(graphicsSerializer);
        ConverterRegistry.Register<TextDrawing>(graphicsSerializer);
        ConverterRegistry.Register<TextPathRenderer>(graphicsSerializer);
        ConverterRegistry.Register<CurveShape2>(graphicsSerializer);
        ConverterRegistry.Register<RectangleShape2>(graphicsSerializer);
        ConverterRegistry.Register<GraphicsPathShape>(graphicsSerializer);
        ConverterRegistry.Register<ImageRegion>(graphicsSerializer);
        ConverterRegistry.Register<PolygonShape4>(graphicsSerializer);
        ConverterRegistry.Register<MarkerSerializer>(graphicsSerializer);
        ConverterRegistry.Register<RegionShape>(graphicsSerializer);
        ConverterRegistry.Register<MatrixTransform>(graphicsSerializer);
        ConverterRegistry.Register<GraphicsState2>(graphicsSerializer);
    }
}
