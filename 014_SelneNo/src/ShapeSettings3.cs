[Tag]
internal partial class ShapeSettings3 : EntityWithChildren
{
    /// <summary>
    /// These composite children are each built from a pair of group codes; unlike the scalar
    /// columns, their setters replace them through SetChild.
    /// </summary>
    private DualDimension container;
    private BindablePoint groupOne;
    private BindablePoint groupTwo;
    private BindablePoint groupThree;
    private BindablePoint groupFour;

    /// <summary>
    /// The constructor is private, so instances come from Create. It registers every scalar column
    /// with ColumnFactory against this object and binds each composite child, all with the same
    /// decoded name argument. The casts assume ColumnFactory returns the property type that matches
    /// each group code; a mismatch would throw InvalidCastException here.
    /// </summary>
    private ShapeSettings3(ObjectType type)
    {
        SetStyleRef(type);
        labelOne = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312960816));
        labelTwo = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312960816));
        labelThree = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad004, this, StringDecoder.DecodeString(312960816));
        labelFour = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312960816));
        valueOne = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312960816));
        valueTwo = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312960816));
        valueThree = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312960816));
        valueFour = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312960816));
        // The container binds through SaveBindings, while the point children below bind through
        // SaveTo.
        container = new DualDimension(CadGroupCode.Cad044, CadGroupCode.Cad045);
        container.SaveBindings(StringDecoder.DecodeString(312960816), this);
        // The three point children pair consecutive codes: 46 with 47, 48 with 49, and 140 with
        // 141.
        groupOne = new BindablePoint(CadGroupCode.Cad046, CadGroupCode.Cad047);
        groupTwo = new BindablePoint(CadGroupCode.Cad048, CadGroupCode.Cad049);
        groupThree = new BindablePoint(CadGroupCode.Cad140, CadGroupCode.Cad141);
        groupOne.SaveTo(StringDecoder.DecodeString(312960816), this);
        groupTwo.SaveTo(StringDecoder.DecodeString(312960816), this);
        groupThree.SaveTo(StringDecoder.DecodeString(312960816), this);
        // These scalar columns are registered only after the first three point children are bound.
        valueFive = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, this, StringDecoder.DecodeString(312960816));
        valueSix = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad143, this, StringDecoder.DecodeString(312960816));
        choiceOne = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312960816));
        choiceTwo = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312960816));
        choiceThree = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312960816));
        choiceFour = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad074, this, StringDecoder.DecodeString(312960816));
        labelFive = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad007, this, StringDecoder.DecodeString(312960816));
        choiceFive = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, this, StringDecoder.DecodeString(312960816));
        choiceSix = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, this, StringDecoder.DecodeString(312960816));
        choiceSeven = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, this, StringDecoder.DecodeString(312960816));
        shortValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad078, this, StringDecoder.DecodeString(312960816));
        valueSeven = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad147, this, StringDecoder.DecodeString(312960816));
        // groupFour pairs codes 148 and 149. It is built and bound after all the scalar columns
        // except description, unlike the other three points.
        groupFour = new BindablePoint(CadGroupCode.Cad148, CadGroupCode.Cad149);
        groupFour.SaveTo(StringDecoder.DecodeString(312960816), this);
        description = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad333, this, StringDecoder.DecodeString(312960816));
    }

    /// <summary>
    /// The scalar accessors read and write the Value of the registered property object, so a change
    /// made through them is seen by anything else holding that property object.
    /// </summary>
    public string GetDescription()
    {
        return description.Value;
    }

    public void SetDescription(string value)
    {
        description.Value = value;
    }

    public BindablePoint GetGroupFour()
    {
        return groupFour;
    }

    /// <summary>
    /// SetChild gets the field by reference, which lets it swap groupFour for the new value under
    /// the shared decoded name.
    /// </summary>
    public void SetGroupFour(BindablePoint value)
    {
        SetChild(ref groupFour, value, StringDecoder.DecodeString(312960816));
    }

    /// <summary>
    /// valueSeven is stored under group code 147.
    /// </summary>
    public double GetValueSeven()
    {
        return valueSeven.Value;
    }

    public void SetValueSeven(double value)
    {
        valueSeven.Value = value;
    }

    /// <summary>
    /// This plain short is stored under group code 78, next to the enum-typed choices that use
    /// codes 70 through 77.
    /// </summary>
    public short GetShortValue()
    {
        return shortValue.Value;
    }

    public void SetShortValue(short value)
    {
        shortValue.Value = value;
    }

    /// <summary>
    /// Each enum getter casts the stored short straight to its enum. A stored number with no
    /// matching member comes back as an unnamed enum value rather than raising an error.
    /// </summary>
    public Orientation2 GetChoiceSeven()
    {
        return (Orientation2)choiceSeven.Value;
    }

    /// <summary>
    /// Each enum setter narrows the enum value to short before storing it in the column.
    /// </summary>
    public void SetChoiceSeven(Orientation2 value)
    {
        choiceSeven.Value = (short)value;
    }

    public TextAnchor GetChoiceSix()
    {
        return (TextAnchor)choiceSix.Value;
    }

    public void SetChoiceSix(TextAnchor value)
    {
        choiceSix.Value = (short)value;
    }

    public Alignment GetChoiceFive()
    {
        return (Alignment)choiceFive.Value;
    }

    public void SetChoiceFive(Alignment value)
    {
        choiceFive.Value = (short)value;
    }

    /// <summary>
    /// labelFive is stored under group code 7.
    /// </summary>
    public string GetLabelFive()
    {
        return labelFive.Value;
    }

    public void SetLabelFive(string value)
    {
        labelFive.Value = value;
    }

    public ConnectorType GetChoiceFour()
    {
        return (ConnectorType)choiceFour.Value;
    }

    public void SetChoiceFour(ConnectorType value)
    {
        choiceFour.Value = (short)value;
    }

    public FillStyle GetChoiceThree()
    {
        return (FillStyle)choiceThree.Value;
    }

    public void SetChoiceThree(FillStyle value)
    {
        choiceThree.Value = (short)value;
    }

    public ArrowType GetChoiceTwo()
    {
        return (ArrowType)choiceTwo.Value;
    }

    public void SetChoiceTwo(ArrowType value)
    {
        choiceTwo.Value = (short)value;
    }

    /// <summary>
    /// choiceOne is stored under group code 70; choiceTwo through choiceSeven use 72 through 77, so
    /// code 71 is not registered by this constructor.
    /// </summary>
    public ShapeType GetChoiceOne()
    {
        return (ShapeType)choiceOne.Value;
    }

    public void SetChoiceOne(ShapeType value)
    {
        choiceOne.Value = (short)value;
    }

    /// <summary>
    /// valueFive and valueSix are stored under codes 142 and 143, just after groupThree's codes 140
    /// and 141.
    /// </summary>
    public double GetValueSix()
    {
        return valueSix.Value;
    }

    public void SetValueSix(double value)
    {
        valueSix.Value = value;
    }

    public double GetValueFive()
    {
        return valueFive.Value;
    }

    public void SetValueFive(double value)
    {
        valueFive.Value = value;
    }

    public BindablePoint GetGroupThree()
    {
        return groupThree;
    }

    public void SetGroupThree(BindablePoint value)
    {
        SetChild(ref groupThree, value, StringDecoder.DecodeString(312960816));
    }

    public BindablePoint GetGroupTwo()
    {
        return groupTwo;
    }

    public void SetGroupTwo(BindablePoint value)
    {
        SetChild(ref groupTwo, value, StringDecoder.DecodeString(312960816));
    }

    public BindablePoint GetGroupOne()
    {
        return groupOne;
    }

    public void SetGroupOne(BindablePoint value)
    {
        SetChild(ref groupOne, value, StringDecoder.DecodeString(312960816));
    }

    /// <summary>
    /// The container returned here is the live child object, so changes made to it affect this
    /// instance directly.
    /// </summary>
    public DualDimension GetContainer()
    {
        return container;
    }

    /// <summary>
    /// Like the point setters, this goes through SetChild rather than assigning the field directly.
    /// </summary>
    public void SetContainer(DualDimension value)
    {
        SetChild(ref container, value, StringDecoder.DecodeString(312960816));
    }

    /// <summary>
    /// valueOne through valueFour are stored under codes 40 to 43, just before the container's
    /// codes 44 and 45.
    /// </summary>
    public double GetValueFour()
    {
        return valueFour.Value;
    }

    public void SetValueFour(double value)
    {
        valueFour.Value = value;
    }

    public double GetValueThree()
    {
        return valueThree.Value;
    }

    public void SetValueThree(double value)
    {
        valueThree.Value = value;
    }

    public double GetValueTwo()
    {
        return valueTwo.Value;
    }

    public void SetValueTwo(double value)
    {
        valueTwo.Value = value;
    }

    public double GetValueOne()
    {
        return valueOne.Value;
    }

    public void SetValueOne(double value)
    {
        valueOne.Value = value;
    }

    public string GetLabelFour()
    {
        return labelFour.Value;
    }

    public void SetLabelFour(string value)
    {
        labelFour.Value = value;
    }

    public string GetLabelThree()
    {
        return labelThree.Value;
    }

    public void SetLabelThree(string value)
    {
        labelThree.Value = value;
    }

    public string GetLabelTwo()
    {
        return labelTwo.Value;
    }

    public void SetLabelTwo(string value)
    {
        labelTwo.Value = value;
    }

    /// <summary>
    /// labelOne through labelFour use codes 1, 2, 4 and 6, so codes 3 and 5 are not registered
    /// here.
    /// </summary>
    public string GetLabelOne()
    {
        return labelOne.Value;
    }

    public void SetLabelOne(string value)
    {
        labelOne.Value = value;
    }

    /// <summary>
    /// The base state is always copied first. If the source is not a ShapeSettings3, the method
    /// stops there and this object keeps its own columns.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        base.CopyFrom(source);
        ShapeSettings3 other = source as ShapeSettings3;
        if (other == null)
        {
            return;
        }

        // Each field, including the container and the four points, is assigned straight from the
        // source, so these assignments do not go through SetChild.
        labelOne = other.labelOne;
        labelTwo = other.labelTwo;
        labelThree = other.labelThree;
        labelFour = other.labelFour;
        valueOne = other.valueOne;
        valueTwo = other.valueTwo;
        valueThree = other.valueThree;
        valueFour = other.valueFour;
        container = other.container;
        groupOne = other.groupOne;
        groupTwo = other.groupTwo;
        groupThree = other.groupThree;
        valueFive = other.valueFive;
        valueSix = other.valueSix;
        choiceOne = other.choiceOne;
        choiceTwo = other.choiceTwo;
        choiceThree = other.choiceThree;
        choiceFour = other.choiceFour;
        labelFive = other.labelFive;
        choiceFive = other.choiceFive;
        choiceSix = other.choiceSix;
        choiceSeven = other.choiceSeven;
        shortValue = other.shortValue;
        valueSeven = other.valueSeven;
        groupFour = other.groupFour;
        description = other.description;
    }

    /// <summary>
    /// The given type is passed on to SetStyleRef in the private constructor.
    /// </summary>
    internal static ShapeSettings3 Create(ObjectType type)
    {
        return new ShapeSettings3(type);
    }
}
