/*
 * Builds a ContextState from ten consecutive bytes, each cast to one field's type in a fixed order
 * from canvas through options, so the byte order in the data must match.
 */
using System.IO;

internal sealed class TextStyleReader
{
    public static ContextState ReadTextStyle(BinaryReader reader)
    {
        // BinaryReader throws EndOfStreamException if fewer than ten bytes remain.
        ContextState result = new ContextState();
        result.SetCanvas((CanvasSurface)reader.ReadByte());
        result.SetPalette((PaletteData2)reader.ReadByte());
        result.SetBrush((BrushData2)reader.ReadByte());
        result.SetPen((PenData)reader.ReadByte());
        result.SetFont((FontData)reader.ReadByte());
        result.SetTransform((TransformData)reader.ReadByte());
        result.SetClip((ClipData)reader.ReadByte());
        result.SetPath((PathData)reader.ReadByte());
        result.SetRegion((RegionData2)reader.ReadByte());
        result.SetOptions((OptionSet)reader.ReadByte());
        return result;
    }
}
