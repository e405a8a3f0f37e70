/*
 * Registers binary serializers with FormatterRegistry for AffineMatrix2, RgbColor and a set of
 * style, fill, font and rendering node types. Matrices and colors use the static Write/Read
 * methods below. These are wrapped in delegates that are created on the first call and cached in
 * static fields, so later calls pass the same instances. The other types get serializer objects.
 */
using System.IO;

#pragma warning disable HAA0401 // Possible allocation of reference type struct enumerator
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0603 // Delegate allocation by converting method group to delegate type

internal static class SerializerRegistry
{
    private static FormatterRegistry.WriteDelegate writeMatrix;
    private static FormatterRegistry.ReadDelegate readMatrix;
    private static FormatterRegistry.WriteDelegate writeColor;
    private static FormatterRegistry.ReadDelegate readColor;

    public static void RegisterSerializers()
    {
        // Because of the lazy creation, a repeated call reuses the cached delegates instead of
        // allocating new ones; the registrations themselves are made again each time.
        if (writeMatrix == null) {
            writeMatrix = new FormatterRegistry.WriteDelegate(WriteMatrix);
        }
        FormatterRegistry.WriteDelegate matrixWriter = writeMatrix;
        if (readMatrix == null) {
            readMatrix = new FormatterRegistry.ReadDelegate(ReadMatrix);
        }
        FormatterRegistry.RegisterDelegates<AffineMatrix2>(matrixWriter, readMatrix);
        if (writeColor == null) {
            writeColor = new FormatterRegistry.WriteDelegate(WriteColor);
        }
        FormatterRegistry.WriteDelegate colorWriter = writeColor;
        if (readColor == null) {
            readColor = new FormatterRegistry.ReadDelegate(ReadColor);
        }
        FormatterRegistry.RegisterDelegates<RgbColor>(colorWriter, readColor);
        FormatterRegistry.Register<LayerBlend>(new diw());
        FormatterRegistry.Register<StrokeStyle>(new PenSerializer2());
        FormatterRegistry.Register<SolidFillBrush>(new WrapperSerializer());
        FormatterRegistry.Register<HatchBrushData>(new HatchBrushSerializer());
        FormatterRegistry.Register<GradientBrush>(new BrushSerializer());
        FormatterRegistry.Register<PathGradientBrush2>(new PathDataSerializer());
        FormatterRegistry.Register<ImageFill>(new ekj());
        FormatterRegistry.Register<TextFontMetrics>(new FontSerializer());
        // One instance serves all sixteen types registered below, so any state it keeps is shared
        // across them.
        IBinarySerializer nodeSerializer = new GarmenixNodeSerializer();
        FormatterRegistry.Register<Aspose.Rendering.GarmenixPage>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixCanvas>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixGroup>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixPath>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixPathFigure>(nodeSerializer);
        FormatterRegistry.Register<BezierSegment2>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixBookmark>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixGlyphs>(nodeSerializer);
        FormatterRegistry.Register<RasterNode>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixOutlineItem>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixPolyLineSegment>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixButton>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixCheckBox>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixComboBox>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixRadioButton>(nodeSerializer);
        FormatterRegistry.Register<Aspose.Rendering.GarmenixTextField>(nodeSerializer);
        FormatterRegistry.Register<FillStyle>(new fqi());
        FormatterRegistry.Register<JumpLink>(new JumpPointSerializer());
    }

    private static void WriteMatrix(object value, BinaryWriter writer)
    {
        // Format: a presence flag, then a second flag from alry(). If that flag is false, six
        // values follow in the order ReadMatrix reads them back.
        writer.Write(!(value == null));
        if (value == null) {
            return;
        }
        // A value that is not an AffineMatrix2 throws InvalidCastException here.
        var matrix = (AffineMatrix2)value;
        var isIdentity = matrix.alry();
        writer.Write(isIdentity);
        if (!isIdentity) {
            writer.Write(matrix.avdu());
            writer.Write(matrix.avdx());
            writer.Write(matrix.avdz());
            writer.Write(matrix.avea());
            writer.Write(matrix.aveb());
            writer.Write(matrix.avec());
        }
    }

    private static object ReadMatrix(BinaryReader reader)
    {
        // Uses 1 byte for a null matrix, 2 when the second flag is set, and 26 otherwise: two
        // booleans plus six 4-byte singles.
        var hasValue = reader.ReadBoolean();
        if (!hasValue) {
            return null;
        }
        var isIdentity = reader.ReadBoolean();
        // A set second flag returns a parameterless AffineMatrix2 and reads no further bytes.
        if (isIdentity) {
            return new AffineMatrix2();
        }
        // These six reads must keep the order of the writes in WriteMatrix, or the values come
        // back in the wrong places.
        var m11 = reader.ReadSingle();
        var m12 = reader.ReadSingle();
        var m21 = reader.ReadSingle();
        var m22 = reader.ReadSingle();
        var offsetX = reader.ReadSingle();
        var offsetY = reader.ReadSingle();
        return new AffineMatrix2(m11, m12, m21, m22, offsetX, offsetY);
    }

    private static void WriteColor(object value, BinaryWriter writer)
    {
        // Format: a presence flag, then the color's ahfz() value, which ReadColor reads back as a
        // 32-bit integer; 5 bytes in all for a non-null color, 1 for null.
        writer.Write(!(value == null));
        if (value == null) {
            return;
        }
        var color = (RgbColor)value;
        writer.Write(color.ahfz());
    }

    private static object ReadColor(BinaryReader reader)
    {
        var hasValue = reader.ReadBoolean();
        if (!hasValue) {
            return null;
        }
        return new RgbColor(reader.ReadInt32());
    }
}
