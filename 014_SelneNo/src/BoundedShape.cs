/// <summary>
/// The polyline CAD entity.
/// </summary>
[TagAttribute]
internal partial class BoundedShape : Component
{
    public BoundedShape()
    {
        // Pitch, roll and mode come from ColumnFactory.CreateColumn keyed by group code, while the
        // remaining fields are built directly below.
        pitch = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad030);
        roll = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad039);
        mode = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        // The directly built properties are all marked AttributeFlag.Optional and start at zero,
        // so an entity nobody has set still carries defined values.
        left = new DoubleProperty(CadGroupCode.Cad040, AttributeFlag.Optional, 0.0);
        top = new DoubleProperty(CadGroupCode.Cad041, AttributeFlag.Optional, 0.0);
        firstValue = new ShortProperty(CadGroupCode.Cad071, AttributeFlag.Optional, 0);
        secondValue = new ShortProperty(CadGroupCode.Cad072, AttributeFlag.Optional, 0);
        thirdValue = new ShortProperty(CadGroupCode.Cad073, AttributeFlag.Optional, 0);
        fourthValue = new ShortProperty(CadGroupCode.Cad074, AttributeFlag.Optional, 0);
        fifthValue = new ShortProperty(CadGroupCode.Cad075, AttributeFlag.Optional, 0);
        weight = new ShortProperty(CadGroupCode.Cad066, AttributeFlag.Optional, 0);
        // The entity type is set to POLYLINE once all property fields exist.
        axab(DxfEntityType.POLYLINE);
    }

    internal ShortProperty GetWeight()
    {
        // Returns the property object itself, not its value, because WriteProperties hands it to
        // writer.WriteOptional as a whole.
        return weight;
    }

    internal void SetWeight(ShortProperty value)
    {
        weight = value;
    }

    public double GetPitch()
    {
        // The stored Value is cast to double on every read, and the other double getters below do
        // the same.
        return (double)pitch.Value;
    }

    public void SetPitch(double value)
    {
        pitch.Value = value;
    }

    public double GetTop()
    {
        return (double)top.Value;
    }

    public void SetTop(double value)
    {
        top.Value = value;
    }

    public bxf GetMode()
    {
        // The mode is stored as a short and exposed as bxf; SetMode casts back, so any short value
        // round-trips unchanged.
        return (bxf)mode.Value;
    }

    public void SetMode(bxf value)
    {
        mode.Value = (short)value;
    }

    public short GetFirstValue()
    {
        return firstValue.Value;
    }

    public void SetFirstValue(short value)
    {
        firstValue.Value = value;
    }

    public short GetSecondValue()
    {
        return secondValue.Value;
    }

    public void SetSecondValue(short value)
    {
        secondValue.Value = value;
    }

    public double GetLeft()
    {
        return (double)left.Value;
    }

    public void SetLeft(double value)
    {
        left.Value = value;
    }

    public short GetThirdValue()
    {
        return thirdValue.Value;
    }

    public void SetThirdValue(short value)
    {
        thirdValue.Value = value;
    }

    public short GetFourthValue()
    {
        return fourthValue.Value;
    }

    public void SetFourthValue(short value)
    {
        fourthValue.Value = value;
    }

    public short GetFifthValue()
    {
        return fifthValue.Value;
    }

    public void SetFifthValue(short value)
    {
        fifthValue.Value = value;
    }

    public double GetRoll()
    {
        return (double)roll.Value;
    }

    public void SetRoll(double value)
    {
        roll.Value = value;
    }

    /// <summary>
    /// Applies visitor
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        // Visitor dispatch: this entity always goes to VisitRecord74.
        visitor.VisitRecord74(this);
    }

    /// <summary>
    /// Saves all data to streamContainer
    /// </summary>
    /// <param name="writer">The document writer.</param>
    /// <param name="streamContainer">The stream container.</param>
    internal override void WriteProperties(DocumentWriter writer, SelneNo.StreamContainer streamContainer)
    {
        // The label stays empty for runtime types that none of the cases below match.
        var type = string.Empty;
        axan(writer, streamContainer, string.Empty, false);
        // Cases are tested in order against the runtime type of this object, and the first match
        // supplies the label that goes with every later WriteProperty call.
        switch (this)
        {
            case PolylineShape2 _:
                type = StringDecoder.DecodeString(312960858);
                break;
            case RecordHandlerRegistry _:
                type = StringDecoder.DecodeString(312960945);
                break;
            case PolylineShape3 _:
                type = StringDecoder.DecodeString(312960871);
                break;
            case PolylineCommandSet _:
                type = StringDecoder.DecodeString(312960782);
                break;
        }

        // The label is written with AutoCadVersion.Version1012, while the point fields below pass
        // AutoCadVersion.NONE.
        writer.WriteField(streamContainer, StringDecoder.DecodeString(312479576), type, AutoCadVersion.Version1012, 3, 1);
        // Weight is the only field here written through WriteOptional instead of WriteProperty.
        writer.WriteOptional(streamContainer, GetWeight());

        // Group codes 10 and 20 are passed as text made with ToString and carry the same decoded
        // string value; only code 30 carries data from this object, the pitch.
        writer.WriteField(streamContainer, 10.ToString(), StringDecoder.DecodeString(312690894), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(streamContainer, 20.ToString(), StringDecoder.DecodeString(312690894), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(streamContainer, 30.ToString(), GetPitch(), AutoCadVersion.NONE, 3, 1);
        // From here on each value goes through WriteProperty with EntriesByHandle and the subtype
        // label, in group-code order 39, 70, 40, 41, 71 to 75.
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad039, GetRoll(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad070, (short)GetMode(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad040, GetLeft(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad041, GetTop(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad071, GetFirstValue(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad072, GetSecondValue(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad073, GetThirdValue(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad074, GetFourthValue(), type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad075, GetFifthValue(), type);
        // GetSession is called once per component to emit X, Y and Z under codes 210, 220 and 230.
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad210, GetSession().X, type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad220, GetSession().Y, type);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad230, GetSession().Z, type);
        // Extended data is written last, after every group-coded field.
        writer.WriteXdata(streamContainer, XdataContainer);
    }
}
