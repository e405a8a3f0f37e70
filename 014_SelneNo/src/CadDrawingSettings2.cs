/// <summary>
/// Block flip parameter record that holds five string columns and one integer column. The
/// constructor sets the object type first and then builds and registers each column with this
/// record under its group code. The getters and setters only read or swap the fields. Accept hands
/// the record to the visitor's matching method.
/// </summary>
[Tag]
internal sealed class CadDrawingSettings2 : MarkerShapeBase
{
    private StringProperty firstParameter;
    private StringProperty secondParameter;
    private StringProperty thirdParameter;
    private StringProperty fourthParameter;
    private StringProperty fifthParameter;
    private IntProperty sixthValue;

    public CadDrawingSettings2()
    {
        // The style reference is set before any column is created, so the columns are registered
        // against a record whose object type is already known.
        this.SetStyleRef(ObjectType.BLOCKFLIPPARAMETER);
        // The five string columns take group codes Cad305 to Cad309 in order, and every column
        // passes the same decoded name argument. Each cast assumes the factory returns the
        // property type that matches the code.
        this.firstParameter = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad305, this, StringDecoder.DecodeString(312961936));
        this.secondParameter = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad306, this, StringDecoder.DecodeString(312961936));
        this.thirdParameter = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad307, this, StringDecoder.DecodeString(312961936));
        this.fourthParameter = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad308, this, StringDecoder.DecodeString(312961936));
        this.fifthParameter = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad309, this, StringDecoder.DecodeString(312961936));
        // The integer column uses group code Cad096, not a code that follows on from the string
        // columns.
        this.sixthValue = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad096, this, StringDecoder.DecodeString(312961936));
    }

    public IntProperty GetSixthValue()
    {
        return this.sixthValue;
    }

    public void SetSixthValue(IntProperty value)
    {
        // Only the field is replaced. The new property is not registered through ColumnFactory the
        // way the constructor's columns are.
        this.sixthValue = value;
    }

    public StringProperty GetFifthParameter()
    {
        return this.fifthParameter;
    }

    public void SetFifthParameter(StringProperty value)
    {
        this.fifthParameter = value;
    }

    public StringProperty GetFourthParameter()
    {
        return this.fourthParameter;
    }

    public void SetFourthParameter(StringProperty value)
    {
        this.fourthParameter = value;
    }

    public StringProperty GetThirdParameter()
    {
        return this.thirdParameter;
    }

    public void SetThirdParameter(StringProperty value)
    {
        this.thirdParameter = value;
    }

    public StringProperty GetSecondParameter()
    {
        return this.secondParameter;
    }

    public void SetSecondParameter(StringProperty value)
    {
        this.secondParameter = value;
    }

    public StringProperty GetFirstParameter()
    {
        return this.firstParameter;
    }

    public void SetFirstParameter(StringProperty value)
    {
        this.firstParameter = value;
    }

    /// <summary>
    /// Double dispatch: the visitor picks its handling through VisitRecord96 rather than by
    /// checking the record's runtime type.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord96(this);
    }
}
