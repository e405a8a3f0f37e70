/*
 * Registers binary converters with ConverterRegistry: hand-written delegates for transform
 * matrices and ARGB colors, and serializer objects for the other types. Each delegate writer
 * starts with a presence flag that its reader checks first. One DrawingSerializer instance is
 * shared by all sixteen drawing node types.
 */
using System.IO;

internal static class SerializerRegistration
{
    /// <summary>
    /// Registers binary serializers/deserializers for non-primitive types
    /// </summary>
    public static void RegisterSerializers()
    {
        // register serializers for common types
        var matrixSerializer = new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) =>
        {
            // A null matrix takes a single false flag. An identity matrix takes two flags, and any
            // other matrix adds its six elements after the flags.
            writer.Write(value != null);

            if (value == null)
            {
                return;
            }

            TransformMatrix locValue = (TransformMatrix)value;
            var identity = locValue.IsIdentity();
            // write flag if matrix is identity
            writer.Write(identity);
            if (!identity)
            {
                // write matrix elements
                writer.Write(locValue.M11);
                writer.Write(locValue.M12);
                writer.Write(locValue.M21);
                writer.Write(locValue.M22);
                writer.Write(locValue.M31);
                writer.Write(locValue.M32);
            }
        });
        var matrixDeserializer = new ConverterRegistry.ReadDelegate((BinaryReader reader) =>
        {
            bool wasNotNull = reader.ReadBoolean();
            if (!wasNotNull)
            {
                return null;
            }

            // Identity comes back from the parameterless constructor, so the round trip holds only
            // while that constructor gives identity.
            bool isIdentity = reader.ReadBoolean();
            if (isIdentity)
            {
                return new TransformMatrix();
            }

            // Elements are read in the order they were written, M11, M12, M21, M22, M31, M32.
            // Changing the order on one side without the other swaps elements, and the writer's
            // values must match the 4-byte floats read here.
            float m11 = reader.ReadSingle();
            float m12 = reader.ReadSingle();
            float m21 = reader.ReadSingle();
            float m22 = reader.ReadSingle();
            float m31 = reader.ReadSingle();
            float m32 = reader.ReadSingle();

            return new TransformMatrix(m11, m12, m21, m22, m31, m32);
        });

        ConverterRegistry.RegisterDelegates<TransformMatrix>(matrixSerializer, matrixDeserializer);

        var colorSerializer = new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) =>
        {
            // A color is stored as the presence flag followed by its ARGB value, which the reader
            // takes back as a 32-bit integer and passes to the ArgbColor constructor.
            writer.Write(value != null);
            if (value == null)
            {
                return;
            }

            ArgbColor locValue = (ArgbColor)value;

            writer.Write(locValue.ToArgb());
        });

        var colorDeserializer = new ConverterRegistry.ReadDelegate((BinaryReader reader) =>
        {
            bool hadValue = reader.ReadBoolean();
            if (!hadValue)
            {
                return null;
            }

            return new ArgbColor(reader.ReadInt32());
        });

        ConverterRegistry.RegisterDelegates<ArgbColor>(colorSerializer, colorDeserializer);

        // Each of these types gets its own serializer instance.
        ConverterRegistry.Register<GradientStop2>(new WeightedPointSerializer());
        ConverterRegistry.Register<StrokeStyle>(new StrokeStyleSerializer());
        ConverterRegistry.Register<SolidFill>(new OptionalValueSerializer());
        ConverterRegistry.Register<HatchPattern>(new HatchBrushSerializer());
        ConverterRegistry.Register<LinearGradientFill>(new BrushSerializer4());
        ConverterRegistry.Register<PathGradientBrushData>(new BrushSerializer2());
        ConverterRegistry.Register<TextureBrushModel>(new BrushDataSerializer());
        ConverterRegistry.Register<FontSpec>(new FontSerializer());

        // One DrawingSerializer instance serves all sixteen drawing types below, so any state it
        // holds is shared across them.
        var drawingSerializer = new DrawingSerializer();
        ConverterRegistry.Register<PaperSettings>(drawingSerializer);
        ConverterRegistry.Register<ShapeGroup2>(drawingSerializer);
        ConverterRegistry.Register<TaggedNode>(drawingSerializer);
        ConverterRegistry.Register<CompositeShape>(drawingSerializer);
        ConverterRegistry.Register<ClosedShape>(drawingSerializer);
        ConverterRegistry.Register<BezierCurve2>(drawingSerializer);
        ConverterRegistry.Register<OutlineAnchor>(drawingSerializer);
        ConverterRegistry.Register<TextShape2>(drawingSerializer);
        ConverterRegistry.Register<PictureShape>(drawingSerializer);
        ConverterRegistry.Register<HeadingElement>(drawingSerializer);
        ConverterRegistry.Register<PolylineShape>(drawingSerializer);
        ConverterRegistry.Register<TextAnnotation>(drawingSerializer);
        ConverterRegistry.Register<LabeledShape>(drawingSerializer);
        ConverterRegistry.Register<DropDownField>(drawingSerializer);
        ConverterRegistry.Register<ConditionalAcceptor>(drawingSerializer);
        ConverterRegistry.Register<TextField>(drawingSerializer);

        ConverterRegistry.Register<HeaderCollection>(new StringMapSerializer());
        ConverterRegistry.Register<Hyperlink2>(new RectangleFSerializer());
    }
}
