/*
 * Writes the optional sections of a brush record to a BinaryWriter, picking sections by the flags
 * fixed at construction and always in this order: transform, blend data, focus scales.
 */
using System.IO;

internal sealed class BrushDataWriter : ComponentSerializer
{
    private readonly BrushDataFlags flags;
    internal BrushDataWriter(BrushDataFlags flags)
    {
        this.flags = flags;
    }
    internal override void Write(RecordBase record, BinaryWriter writer)
    {
        // The cast throws InvalidCastException when the record is not an ObjectRecord2.
        ObjectRecord2 ar = (ObjectRecord2)record;
        if ((this.flags &BrushDataFlags.BrushDataTransform) == BrushDataFlags.BrushDataTransform)
        {
            (new BrushHeaderWriter()).Write(ar.GetTransform(), writer);
        }
        if ((this.flags &BrushDataFlags.BrushDataPresetColors) != 0 || (this.flags &BrushDataFlags.BrushDataBlendFactorsH) != 0)
        {
            // With both flags set, preset colors win and blend data is written once, by
            // SingleFactorWriter; BlendFactorsH takes effect only when preset colors is clear.
            if ((this.flags &BrushDataFlags.BrushDataPresetColors) == BrushDataFlags.BrushDataPresetColors)
            {
                (new SingleFactorWriter()).Write(ar.GetBlendData(), writer);
            }
            else if ((this.flags &BrushDataFlags.BrushDataBlendFactorsH) == BrushDataFlags.BrushDataBlendFactorsH)
            {
                (new BlendFactorWriter()).Write(ar.GetBlendData(), writer);
            }
        }
        if ((this.flags &BrushDataFlags.BrushDataFocusScales) == BrushDataFlags.BrushDataFocusScales)
        {
            (new FocusScalesWriter()).Write(ar.GetFocusScales(), writer);
        }
    }
}
