/*
 * Reads a brush-data payload whose optional parts are chosen by the flags given at construction.
 * The parts are read in stream order: a transform, then either preset colors or horizontal blend
 * factors, then focus scales. Each part that is present is read by its own reader and stored in
 * one CompositeKey, which is returned.
 */
using System.IO;

internal sealed class BrushDataReader2 : RecordParserBase
{
    /// <summary>
    /// Fixed for the life of the reader, so each call to ReadPayload expects the same parts in the
    /// stream.
    /// </summary>
    private readonly BrushDataFlags flags;

    internal BrushDataReader2(BrushDataFlags flags)
    {
        ((this) . flags)=flags;
    }

    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        CompositeKey key=(new CompositeKey());
        // A part is read only when its flag is set. The parts consume the stream one after
        // another, so the order of these blocks must match the order of the data.
        if ((((this) . flags) & BrushDataFlags.BrushDataTransform) == BrushDataFlags.BrushDataTransform)
        {
            key.SetFirst((AffineTransform3)new FloatVectorReader().ReadPayload(reader));
        }

        FloatArrayKey values=null;
        if ((((((this) . flags) & BrushDataFlags.BrushDataPresetColors) != 0) || ((((this) . flags) & BrushDataFlags.BrushDataBlendFactorsH) != 0)))
        {
            // When both flags are set, preset colors win and no blend factors are read.
            if ((((this) . flags) & BrushDataFlags.BrushDataPresetColors) == BrushDataFlags.BrushDataPresetColors)
            {
                values=(RecordSet2)new PayloadReader9().ReadPayload(reader);
            }
            else
            {
                if ((((this) . flags) & BrushDataFlags.BrushDataBlendFactorsH) == BrushDataFlags.BrushDataBlendFactorsH)
                {
                    values=(SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
                }
            }

        }

        // This runs even when neither flag is set, in which case the second slot is set to null.
        key.SetSecond(values);
        if ((((this) . flags) & BrushDataFlags.BrushDataFocusScales) == BrushDataFlags.BrushDataFocusScales)
        {
            key.SetThird((Coordinate2)new CoordinateReader().ReadPayload(reader));
        }

        return (key);
    }
}
