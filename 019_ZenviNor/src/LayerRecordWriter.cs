/// <summary>
/// Before saving, packs the layer flags, color sign, plot flag and line weight into one short and
/// writes it.
/// </summary>
internal class LayerRecordWriter : LayerObject
{
    protected override void OnBeforeSave()
    {
        // Layer flag bits 1, 2 and 4 become output bits 1, 4 and 8. Bit 2 marks a negative color
        // and bit 16 the plot flag.
        short value = 0;
        short flags = GetLayer().Flags;
        if ((flags & 1) != 0)
        {
            value |= 1;
        }
        if ((flags & 2) != 0)
        {
            value |= 4;
        }
        if ((flags & 4) != 0)
        {
            value |= 8;
        }
        if (HasNegativeColor())
        {
            value |= 2;
        }
        // A null PlotFlag counts as false, so bit 16 stays clear.
        if (GetLayer().PlotFlag.GetValueOrDefault())
        {
            value |= 16;
        }
        // The packed line weight is ORed over the flag bits already collected, and the combined
        // short is written.
        short long_val = LengthCodec.PackLength((short)GetLayer().LineWeight);
        value |= long_val;
        WriteSmallInt(value);
    }
}
