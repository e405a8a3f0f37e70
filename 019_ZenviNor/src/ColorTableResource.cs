/*
 * Keeps one 16-bit value per owner layer as a resource body. ExtractPalette copies each layer's
 * value out of the owner's layer info, ApplyPalette pushes the table back, and WriteBody emits
 * each entry as two big-endian bytes. GetBodyLength must agree with WriteBody, so when no table is
 * set it creates one zero entry and reports 2 bytes.
 */
using ZenviNor;

/// <summary>
/// Resource that keeps one short value per layer.
/// </summary>
[StringValue]
internal sealed class ColorTableResource : BinaryRecord
{
    private short[] colorTable;

    public ColorTableResource()
    {
        Level = 1026;
    }

    public override int GetBodyLength()
    {
        if (GetColorTable() != null)
        {
            return GetColorTable().Length * 2;
        }

        // Creating the one-entry table here gives a later WriteBody an entry to write that matches
        // the 2 bytes reported.
        SetColorTable(new short[1]);
        return 2;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public short[] GetColorTable()
    {
        return colorTable;
    }

    public void SetColorTable(short[] value)
    {
        colorTable = value;
    }

    internal void ApplyPalette()
    {
        if (Owner != null && Owner.GetLayers() != null)
        {
            for (int i = 0; i < Owner.GetLayers().Length; i++)
            {
                // Layers beyond the table's end get 0; for example, with 3 layers and 2 entries
                // the third layer receives 0.
                short value = i < GetColorTable().Length ? GetColorTable()[i] : (short)0;
                ImageSource layer = Owner.GetLayers()[i];
                Owner.GetLayerInfo().SetValue(layer, value);
            }
        }
    }

    internal void ExtractPalette()
    {
        if (Owner != null && Owner.GetLayers() != null)
        {
            // The table is rebuilt at the current layer count, which drops any earlier entries.
            SetColorTable(new short[Owner.GetLayers().Length]);
            for (int i = 0; i < Owner.GetLayers().Length; i++)
            {
                ImageSource layer = Owner.GetLayers()[i];
                GetColorTable()[i] = Owner.GetLayerInfo().GetValue(layer);
            }
        }
    }

    protected override void WriteBody(StreamContainer stream)
    {
        for (int i = 0; i < GetColorTable().Length; i++)
        {
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetColorTable()[i]));
        }
    }
}
