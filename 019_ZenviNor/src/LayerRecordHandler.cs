/// <summary>
/// Represents DWG layer resource
/// </summary>
internal sealed class LayerRecordHandler : LayerRecord3
{
    /// <inheritdoc />
    public override void ReadBody()
    {
        InitializeState();

        GetLayerTable().Flags = FlagsValue;
        GetLayerTable().Name = TextValue;
        // A layer is treated as off when OnValue is 0, and the off state is kept by storing a
        // negative color.
        this.NegateColor = OnValue == 0;
        GetLayerTable().ColorId = ReadShortFromHandle();
        // For example, color 7 becomes -7; color 0 becomes -1, because negating 0 would not change
        // it and the off state would be lost.
        if (NegateColor == true)
        {
            if (GetLayerTable().ColorId > 0)
            {
                GetLayerTable().ColorId *= -1; // off
            }
            else if (GetLayerTable().ColorId == 0)
            {
                GetLayerTable().ColorId = -1;
            }
        }

        // read line type handle
        var lineTypeRef = ReadShortFromHandle();
        var ltref = new HandleEntry();
        // Code 5 tags the line type reference; Process finds it again by this same code.
        ltref.SetCode(5);
        ltref.SetHandle(reader2.ConvertHandle(lineTypeRef, SymbolTableKind.LINETYPE_TABLE));
        GetOwnedItems().Add(ltref);
    }

    /// <inheritdoc />
    public override void Process(BitWriter5 stream)
    {
        WriteHandleData();
        var colorId = GetLayerTable().ColorId;
        // Reverses the sign rule used when reading: -7 is written as 7 and -1 as 0, while values
        // of 0 or more are written unchanged.
        if (IsColorNegative() == true)
        {
            if (colorId < -1)
            {
                colorId *= -1;
            }
            else if (colorId == -1)
            {
                colorId = 0;
            }
        }

        reader.WriteShort(colorId);

        // LineType handle
        short lineTypeHandle = 0;
        var linetypeRef = GetOwnedItems().Find(x => x.GetCode() == 5);
        // If no line type reference with code 5 is owned, the handle is written as 0.
        if (linetypeRef != null)
        {
            lineTypeHandle = (short)reader2.ConvertHandle(linetypeRef.GetHandle(), SymbolTableKind.LINETYPE_TABLE);
        }

        reader.WriteShort(lineTypeHandle);
    }

    protected override byte GetModeByte()
    {
        return (byte)GetLayerTable().Flags;
    }

    protected override short GetIndexValue()
    {
        // Gives 0 when the color is marked negative and 1 otherwise.
        return (short)(IsColorNegative() == true ? 0 : 1);
    }
}
