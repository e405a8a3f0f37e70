/*
 * Registers binary writers and readers for drawing types with SerializerRegistry2. Value types,
 * fonts and matrices get delegate pairs, while brushes share one BrushSerializer2 and shapes share
 * one ObjectSerializer. Delegates built from SerializerHandlers methods are cached in its static
 * fields the first time and reused on later calls, whereas the inline lambdas are created anew on
 * each call. Each reader consumes fields in exactly the order its writer emits them: usually a
 * leading flag (presence or IsEmpty) and then the values, except for Color and RectangleF, which
 * have no flag.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Brushes;
using SelneNo.Effects;

internal static class SerializerRegistry
{
    public static void RegisterSerializers()
    {
        // Each ?? assignment creates its handler delegate only when the cache field is still null
        // and stores it, so repeated registration reuses the same delegate objects.
        SerializerRegistry2.RegisterDelegates<Color>(SerializerHandlers.ColorWriter ?? (SerializerHandlers.ColorWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteColor)), SerializerHandlers.ColorReader ?? (SerializerHandlers.ColorReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadColor)));
        SerializerRegistry2.RegisterDelegates<Font>(SerializerHandlers.FontWriter ?? (SerializerHandlers.FontWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteFont)), SerializerHandlers.FontReader ?? (SerializerHandlers.FontReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadFont)));
        SerializerRegistry2.RegisterSerializer<CustomLineCap>(new CustomLineCapSerializer());
        SerializerRegistry2.RegisterSerializer<Pen>(new PenSerializer());
        // The same BrushSerializer2 object is registered for the base Brush and for every concrete
        // brush type below.
        var brushSerializer = new BrushSerializer2();
        SerializerRegistry2.RegisterSerializer<Brush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<SolidBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<HatchBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<LinearGradientBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<LinearMulticolorGradientBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<PathGradientBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<PathMulticolorGradientBrush>(brushSerializer);
        SerializerRegistry2.RegisterSerializer<TextureBrush>(brushSerializer);
        SerializerRegistry2.RegisterDelegates<Matrix>(SerializerHandlers.MatrixWriter ?? (SerializerHandlers.MatrixWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteMatrix)), SerializerHandlers.MatrixReader ?? (SerializerHandlers.MatrixReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadMatrix)));
        // Point writes its IsEmpty flag and then X and Y only when it is not empty; ReadPoint
        // returns Point.Empty on a true flag. Point (0,0) counts as empty, so it takes one byte
        // and reads back as Point.Empty, which is (0,0).
        SerializerRegistry2.RegisterDelegates<Point>(new SerializerRegistry2.ValueWriter((object value, BinaryWriter writer) =>
        {
            var point = (Point) value;
            writer.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
        }), SerializerHandlers.PointReader ?? (SerializerHandlers.PointReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadPoint)));
        // PointF uses the same flag-then-coordinates layout with single-precision values and is
        // read back by ReadPointF.
        SerializerRegistry2.RegisterDelegates<PointF>(new SerializerRegistry2.ValueWriter((object value, BinaryWriter writer) =>
        {
            var point = (PointF) value;
            writer.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
        }), SerializerHandlers.PointFReader ?? (SerializerHandlers.PointFReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadPointF)));
        // Size is the only type here whose reader is also an inline lambda; its flag and two int32
        // values mirror the writer.
        SerializerRegistry2.RegisterDelegates<Size>(new SerializerRegistry2.ValueWriter((object value, BinaryWriter writer) =>
        {
            var size = (Size) value;
            writer.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                writer.Write(size.Width);
                writer.Write(size.Height);
            }
        }), new SerializerRegistry2.ValueReader((BinaryReader reader) =>
        {
            // A true flag means the writer stored nothing more, so reading stops there.
            if (reader.ReadBoolean()) return Size.Empty;
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            return new Size(width, height);
        }));
        // SizeF: the flag, then width and height as floats when not empty, matched by ReadSizeF.
        SerializerRegistry2.RegisterDelegates<SizeF>(new SerializerRegistry2.ValueWriter((object value, BinaryWriter writer) =>
        {
            var size = (SizeF) value;
            writer.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                writer.Write(size.Width);
                writer.Write(size.Height);
            }
        }), SerializerHandlers.SizeFReader ?? (SerializerHandlers.SizeFReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadSizeF)));
        // Rectangle: the flag, then X, Y, Width and Height only when not empty, so an empty
        // rectangle costs one byte.
        SerializerRegistry2.RegisterDelegates<Rectangle>(new SerializerRegistry2.ValueWriter((object value, BinaryWriter writer) =>
        {
            var rectangle = (Rectangle) value;
            writer.Write(rectangle.IsEmpty);
            if (!rectangle.IsEmpty)
            {
                writer.Write(rectangle.X);
                writer.Write(rectangle.Y);
                writer.Write(rectangle.Width);
                writer.Write(rectangle.Height);
            }
        }), SerializerHandlers.RectangleReader ?? (SerializerHandlers.RectangleReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadRectangle)));
        // RectangleF has no flag: four floats are always written and read, so an empty rectangle
        // round-trips as four zeros.
        SerializerRegistry2.RegisterDelegates<RectangleF>(SerializerHandlers.RectangleFWriter ?? (SerializerHandlers.RectangleFWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteRectangleF)), SerializerHandlers.RectangleFReader ?? (SerializerHandlers.RectangleFReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadRectangleF)));
        // GraphicsPath and Region are handled by two separate serializer objects.
        SerializerRegistry2.RegisterSerializer<GraphicsPath>(new RegionSerializerBase());
        SerializerRegistry2.RegisterSerializer<Region>(new RegionSerializer2());
        SerializerRegistry2.RegisterSerializer<StringFormat>(new StringFormatSerializer());
        SerializerRegistry2.RegisterSerializer<ImageAttributes>(new ImageAttributesReader());
        SerializerRegistry2.RegisterSerializer<Image>(new ImageSerializer());
        // A single ObjectSerializer handles every shape and drawable type registered below.
        var objectSerializer = new ObjectSerializer();
        SerializerRegistry2.RegisterSerializer<ColorShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<ArcShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<BezierShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<ClosedCurvePainter>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<CurveShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<RectangleStrokeShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<ImageDrawable>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<TransformedImage>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<CachedImageDrawer>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<ImageRasterizer>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<LineShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<GraphicsPathShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PieShape3>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PointPolygon>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<RectangleBoundsShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<TextBoxElement>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<TextPathRenderer>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PolygonShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<RectangleBrushShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PathShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PieShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<PolygonShape3>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<RectangleShape2>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<RegionBrush>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<TransformShape>(objectSerializer);
        SerializerRegistry2.RegisterSerializer<ClipRegion>(objectSerializer);
    }

    [Serializable]
    private sealed class SerializerHandlers
    {
        public static readonly SerializerHandlers Instance = new SerializerHandlers();

        /// <summary>
        /// Each cache field stays null until RegisterSerializers first fills it.
        /// </summary>
        public static SerializerRegistry2.ValueWriter ColorWriter;

        public static SerializerRegistry2.ValueReader ColorReader;

        public static SerializerRegistry2.ValueWriter FontWriter;

        public static SerializerRegistry2.ValueReader FontReader;

        public static SerializerRegistry2.ValueWriter MatrixWriter;

        public static SerializerRegistry2.ValueReader MatrixReader;

        public static SerializerRegistry2.ValueWriter SizeWriter;

        public static SerializerRegistry2.ValueReader PointReader;

        public static SerializerRegistry2.ValueWriter PointFWriter;

        public static SerializerRegistry2.ValueReader PointFReader;

        public static SerializerRegistry2.ValueWriter SizeFWriter;

        public static SerializerRegistry2.ValueReader SizeReader;

        public static SerializerRegistry2.ValueWriter SizeFWriterCache;

        public static SerializerRegistry2.ValueReader SizeFReader;

        public static SerializerRegistry2.ValueWriter RectangleWriterCache;

        public static SerializerRegistry2.ValueReader RectangleReader;

        public static SerializerRegistry2.ValueWriter RectangleFWriter;

        public static SerializerRegistry2.ValueReader RectangleFReader;

        /// <summary>
        /// Color travels as a single int32 from ToArgb, with no flag, and FromArgb rebuilds it.
        /// </summary>
        internal void WriteColor(object value, BinaryWriter writer)
        {
            var color = (Color) value;
            writer.Write(color.ToArgb());
        }

        internal object ReadColor(BinaryReader reader)
        {
            return Color.FromArgb(reader.ReadInt32());
        }

        /// <summary>
        /// A null font writes only false; otherwise true, then the name as a length-prefixed
        /// string, the size, and style, unit and character set as int32 values.
        /// </summary>
        internal void WriteFont(object value, BinaryWriter writer)
        {
            if (value == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            var font = (Font) value;
            writer.Write(font.Name);
            writer.Write(font.Size);
            writer.Write((int) font.Style);
            writer.Write((int) font.Unit);
            writer.Write((int) font.CharacterSet);
        }

        /// <summary>
        /// Reads in WriteFont's order; a false flag yields null with nothing further read.
        /// </summary>
        internal object ReadFont(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return null;
            }

            string name = reader.ReadString();
            float emSize = reader.ReadSingle();
            var style = (FontStyle) reader.ReadInt32();
            var unit = (GraphicsUnit) reader.ReadInt32();
            var characterSet = (CharacterSet) reader.ReadInt32();
            return new Font(name, emSize, style, unit, characterSet);
        }

        /// <summary>
        /// Null writes only false; otherwise true is followed by the six elements in M11, M12, M21,
        /// M22, M31, M32 order.
        /// </summary>
        internal void WriteMatrix(object value, BinaryWriter writer)
        {
            if (value == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            var matrix = (Matrix) value;
            writer.Write(matrix.M11);
            writer.Write(matrix.M12);
            writer.Write(matrix.M21);
            writer.Write(matrix.M22);
            writer.Write(matrix.M31);
            writer.Write(matrix.M32);
        }

        /// <summary>
        /// Mirrors WriteMatrix: false returns null; otherwise six floats rebuild the matrix in the
        /// same order.
        /// </summary>
        internal object ReadMatrix(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return null;
            }

            float m11 = reader.ReadSingle();
            float m12 = reader.ReadSingle();
            float m21 = reader.ReadSingle();
            float m22 = reader.ReadSingle();
            float m31 = reader.ReadSingle();
            float m32 = reader.ReadSingle();
            return new Matrix(m11, m12, m21, m22, m31, m32);
        }

        /// <summary>
        /// A true flag is the IsEmpty marker written by the Point lambda, so no coordinates follow
        /// it.
        /// </summary>
        internal object ReadPoint(BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return Point.Empty;
            }

            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            return new Point(x, y);
        }

        /// <summary>
        /// Same layout as ReadPoint, but with floats; paired with the PointF lambda writer.
        /// </summary>
        internal object ReadPointF(BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return PointF.Empty;
            }

            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            return new PointF(x, y);
        }

        /// <summary>
        /// Paired with the SizeF lambda writer: true means empty, otherwise width then height.
        /// </summary>
        internal object ReadSizeF(BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return SizeF.Empty;
            }

            float width = reader.ReadSingle();
            float height = reader.ReadSingle();
            return new SizeF(width, height);
        }

        /// <summary>
        /// Paired with the Rectangle lambda writer: true means empty; otherwise X, Y, Width and
        /// Height in that order.
        /// </summary>
        internal object ReadRectangle(BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return Rectangle.Empty;
            }

            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Writes the four floats with no flag; value must be a boxed RectangleF, since unboxing
        /// null throws.
        /// </summary>
        internal void WriteRectangleF(object value, BinaryWriter writer)
        {
            var rectangle = (RectangleF) value;
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }

        /// <summary>
        /// Always reads four floats, 16 bytes, to match WriteRectangleF.
        /// </summary>
        internal object ReadRectangleF(BinaryReader reader)
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float width = reader.ReadSingle();
            float height = reader.ReadSingle();
            return new RectangleF(x, y, width, height);
        }
    }
}
