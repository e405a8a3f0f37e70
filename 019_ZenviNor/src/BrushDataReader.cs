/*
 * Reads a brush-data payload whose optional parts depend on the flags given at construction. An
 * optional transform comes first. Then up to two blend or preset blocks are read into a two-slot
 * array, which is stored on the result. The flag tests decide which blocks are read and in what
 * order, so they must match the layout of the stream.
 */
using System.IO;

internal sealed class BrushDataReader : RecordParserBase
{
    private readonly BrushDataFlags flags;

    internal BrushDataReader(BrushDataFlags flags)
    {
        this.flags = flags;
    }

    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        Composite2 result = new Composite2();
        // When the transform is flagged, it comes before any block in the stream.
        if ((flags & BrushDataFlags.BrushDataTransform) != 0)
        {
            result.SetOwner((AffineTransform3)new FloatVectorReader().ReadPayload(reader));
        }

        // Any slot that no branch below fills stays null.
        FloatArrayKey[] factors = new FloatArrayKey[2];
        // Without preset colours, horizontal factors alone go to slot 1, vertical factors alone go
        // to slot 0, and with both, two blocks are read into slots 0 and 1.
        if ((flags & BrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & BrushDataFlags.BrushDataBlendFactorsH) != 0)
            {
                if ((flags & BrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    factors[1] = (SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
                }
                else
                {
                    factors[0] = (SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
                    factors[1] = (SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
                }
            }
            else if ((flags & BrushDataFlags.BrushDataBlendFactorsV) != 0)
            {
                factors[0] = (SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
            }
        }
        else if ((flags & BrushDataFlags.BrushDataBlendFactorsH) == 0)
        {
            if ((flags & BrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                factors[0] = (RecordSet2)new PayloadReader9().ReadPayload(reader);
            }
            else
            {
                factors[0] = (SingleArrayHolder)new DataBlockReader().ReadPayload(reader);
            }
        }

        result.SetItems(factors);
        return result;
    }
}
