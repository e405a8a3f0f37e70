using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

/// <summary>
/// Reads and writes EmfLogPen objects
/// </summary>
internal sealed class EmfLogPenCodec
{
    /// <summary>
    /// Loads from binary
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The EmfLogPen Object</returns>
    public static EmfLogPen ReadLogPen(BinaryReader reader)
    {
        // Field order is style, width, color, and WriteLogPen must keep exactly this order.
        var pen = new EmfLogPen()
                  {
                      PenStyle = (EmfPenStyle)reader.ReadInt32(),
                      Width = PointSerializer.ReadPoint(reader),
                      Argb32ColorRef = ColorIO.ReadColor(reader)
                  };
        return pen;
    }

    /// <summary>
    /// Writes the same three fields in the order ReadLogPen reads them, so a pen survives a round
    /// trip.
    /// </summary>
    public static void WriteLogPen(BinaryWriter writer, EmfLogPen pen)
    {
        writer.Write((int)pen.PenStyle);
        PointSerializer.WritePoint(writer, pen.Width);
        ColorIO.WriteColor(writer, pen.Argb32ColorRef);
    }
}
