using System.IO;

internal sealed class FlagsRecordWriter : BinaryWritableBase
{
    private readonly BrushDataFlags flags;

    internal FlagsRecordWriter(BrushDataFlags flags)
    {
        this.flags = flags;
    }

    /// <summary>
    /// Flag checks pick which items are written, by index into the composite. The transform always
    /// goes first when its flag is set. Without preset colors, only horizontal blend factors write
    /// item 1, only vertical write item 0, and both write items 0 then 1. With preset colors,
    /// neither blend flag writes item 0 through ShapeWriter2, and vertical only writes item 0 as
    /// blend factors. When preset colors and horizontal blend factors are both set, only the
    /// transform may be written.
    /// </summary>
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        Composite2 composite = (Composite2)item;
        if ((flags & BrushDataFlags.BrushDataTransform) != 0)
        {
            new TransformBinaryWriter().WriteTo(composite.GetOwner(), writer);
        }

        if ((flags & BrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & BrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((flags & BrushDataFlags.BrushDataBlendFactorsV) != 0)
                {
                    new RecordSerializer19().WriteTo(composite.GetItems()[0], writer);
                }
                return;
            }

            if ((flags & BrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                new RecordSerializer19().WriteTo(composite.GetItems()[1], writer);
                return;
            }

            new RecordSerializer19().WriteTo(composite.GetItems()[0], writer);
            new RecordSerializer19().WriteTo(composite.GetItems()[1], writer);
            return;
        }

        if ((flags & BrushDataFlags.BrushDataBlendFactorsH) == 0)
        {
            if ((flags & BrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                new ShapeWriter2().WriteTo(composite.GetItems()[0], writer);
                return;
            }

            new RecordSerializer19().WriteTo(composite.GetItems()[0], writer);
        }
    }
}
