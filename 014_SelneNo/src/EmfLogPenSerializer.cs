/*
 * Converts an extended pen record to and from a binary stream. The fixed order is pen style, width
 * and brush style as 32-bit ints, a color through RgbColorSerializer, the hatch as a 32-bit int,
 * then a style count and that many 32-bit style entries. GetSize predicts the byte length that
 * WritePen produces.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

/// <summary>
/// Reads and writes <see cref="EmfLogPenEx"/> objects.
/// </summary>
internal sealed class EmfLogPenSerializer
{
    #region Methods
    /// <summary>
    /// Read from stream
    /// </summary>
    public static EmfLogPenEx ReadPen(BinaryReader reader)
    {
        var emfLogPen = new EmfLogPenEx();

        emfLogPen.PenStyle = (EmfPenStyle) reader.ReadInt32();
        emfLogPen.Width = reader.ReadInt32();
        emfLogPen.BrushStyle = (SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle) reader.ReadInt32();
        emfLogPen.Argb32ColorRef = RgbColorSerializer.ReadRgb(reader);
        emfLogPen.BrushHatch = (EmfHatchStyle) reader.ReadInt32();

        // A count of zero or below reads no entries and leaves StyleEntry as the new object set
        // it, so a negative count behaves like zero.
        int count = reader.ReadInt32();
        if (count > 0)
        {
            var style = new List<int>();

            for (int i = 0; i < count; i++)
            {
                style.Add(reader.ReadInt32());
            }

            emfLogPen.StyleEntry = style.ToArray();
        }

        return emfLogPen;
    }
    
    /// <summary>
    /// Get size in binary file
    /// </summary>
    /// <param name="objLogPenEx">Source object</param>
    public static int GetSize(EmfLogPenEx objLogPenEx)
    {
        // Twenty bytes cover pen style, width, brush style, color and hatch, counting the color as
        // 4. With 3 style entries the size is (1 + 3) * 4 + 20 = 36. With none it is 4 + 20 = 24,
        // where the 4 is the count field.
        const int locSize = 4 + 4 + 4 + 4 + 4;
        int[] style = objLogPenEx.StyleEntry;
        if (style != null && style.Length != 0)
        {
            return (1 + style.Length)*4 + locSize;
        }

        return 4 + locSize;
    }

    /// <summary>
    /// Write object to stream
    /// </summary>
    /// <param name="writer">Binary Writer</param>
    /// <param name="objLogPenEx">Source object</param>
    public static void WritePen(BinaryWriter writer, EmfLogPenEx objLogPenEx)
    {
        writer.Write((int) objLogPenEx.PenStyle);
        writer.Write(objLogPenEx.Width);
        writer.Write((int) objLogPenEx.BrushStyle);
        RgbColorSerializer.WriteRgb(writer, objLogPenEx.Argb32ColorRef);
        writer.Write((int) objLogPenEx.BrushHatch);

        int[] style = objLogPenEx.StyleEntry;
        // Null and empty arrays both write a count of 0, which ReadPen reads back without setting
        // StyleEntry.
        if (style != null && style.Length != 0)
        {
            writer.Write(style.Length);

            for (int i = 0; i < style.Length; i++)
            {
                writer.Write(style[i]);
            }
        }
        else
        {
            writer.Write(0);
        }
    }
    #endregion
}
