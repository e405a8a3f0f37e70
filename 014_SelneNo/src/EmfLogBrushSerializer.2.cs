/*
 * Reads and writes an extended EMF logical brush as three consecutive fields: a 32-bit brush
 * style, a colour handled by RgbColorSerializer, and a 32-bit hatch style. WriteLogBrush emits
 * them in the order ReadLogBrush consumes, so the two round-trip.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfLogBrushSerializer {
    public EmfLogBrushSerializer() {
    }

    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfLogBrushEx ReadLogBrush(System.IO.BinaryReader reader) {
        return new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogBrushEx() {
            BrushStyle = (SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle)reader.ReadInt32(),
            Argb32ColorRef = RgbColorSerializer.ReadRgb(reader),
            BrushHatch = (SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle)reader.ReadInt32()
        };
    }

    public static void WriteLogBrush(System.IO.BinaryWriter writer, SelneNo.FileFormats.Emf.Emf.Objects.EmfLogBrushEx brush) {
        writer.Write(((int)brush.BrushStyle));
        RgbColorSerializer.WriteRgb(writer, brush.Argb32ColorRef);
        writer.Write(((int)brush.BrushHatch));
    }
}
