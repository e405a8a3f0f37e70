[Tag]
internal sealed partial class DxfCode : DwgObjectBase
{
    /// <summary>
    /// Each of the nine values is created through ColumnFactory with its group code, registered on
    /// this object and cast to its property type; if the factory returns another type, the cast
    /// throws InvalidCastException. The codes follow the text-style layout: 2 name, 70 flags, 40
    /// fixed height, 41 width factor, 50 oblique angle, 71 generation flags, 42 last height, 3
    /// primary font and 4 big font.
    /// </summary>
    public DxfCode()
    {
        this.styleName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312965293));
        this.styleFlag = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312965293));
        this.fixedHeight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312965293));
        this.widthFactor = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312965293));
        this.obliqueAngle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312965293));
        this.textGenerationFlag = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312965293));
        this.lastHeight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312965293));
        this.primaryFontName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312965293));
        this.bigFontName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad004, this, StringDecoder.DecodeString(312965293));
    }

    /// <summary>
    /// Unlike the other accessors, this one exposes the property object itself, so callers read its
    /// Value themselves and the setter replaces the whole object.
    /// </summary>
    public StringProperty BigFontName
    {
        get { return this.bigFontName; }
        set { bigFontName = value; }
    }

    public double FixedHeight
    {
        get { return (double)this.fixedHeight.Value; }
        set { this.fixedHeight.Value = value; }
    }

    public double LastHeight
    {
        get { return (double)this.lastHeight.Value; }
        set { this.lastHeight.Value = value; }
    }

    public double ObliqueAngle
    {
        get { return (double)this.obliqueAngle.Value; }
        set { this.obliqueAngle.Value = value; }
    }

    public string PrimaryFontName
    {
        get { return this.primaryFontName.Value; }
        set { this.primaryFontName.Value = value; }
    }

    public short StyleFlag
    {
        get { return this.styleFlag.Value; }
        set { this.styleFlag.Value = value; }
    }

    /// <summary>
    /// Only the name checks IsSet and returns an empty string while it is unset; the other
    /// accessors return Value whether or not it has been set.
    /// </summary>
    public string StyleName
    {
        get { return this.styleName.IsSet ? this.styleName.Value : string.Empty; }
        set { styleName.Value = value; }
    }

    public short TextGenerationFlag
    {
        get { return this.textGenerationFlag.Value; }
        set { textGenerationFlag.Value = value; }
    }

    public double WidthFactor
    {
        get { return (double)this.widthFactor.Value; }
        set { this.widthFactor.Value = value; }
    }
}
