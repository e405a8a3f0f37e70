[TagAttribute]
internal sealed partial class SectionSettings : EntityWithChildren
{
    #region Properties and indexers

    /// <summary>
    /// Replaced as a whole by SetOptions; the constructor starts it as a new HeaderVariableReader.
    /// </summary>
    private HeaderVariableReader options;

    public HeaderVariableReader GetOptions()
    {
        return this.options;
    }

    public void SetOptions(HeaderVariableReader value)
    {
        this.options = value;
    }

    public IntProperty GetFirstSetting()
    {
        return this.firstSetting;
    }

    public void SetFirstSetting(IntProperty value)
    {
        this.firstSetting = value;
    }

    public IntProperty GetSecondSetting()
    {
        return this.secondSetting;
    }

    public void SetSecondSetting(IntProperty value)
    {
        this.secondSetting = value;
    }
    #endregion Properties and indexers
    #region Life cycle

    public SectionSettings()
    {
        // Marks the entity as section settings. It then creates both integer settings through
        // CreateAndRegisterColumn on this entity, under Cad090 and Cad091, both with the same
        // decoded name.
        SetStyleRef(ObjectType.SECTIONSETTINGS);
        // The cast throws InvalidCastException if the factory returns anything other than an
        // IntProperty.
        this.firstSetting = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964789));
      this.secondSetting = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this,  StringDecoder.DecodeString(312964789));
        this.options = new HeaderVariableReader();
    }

    #endregion Life cycle

    #region Methods

    /// <summary>
    /// Double dispatch: a RecordVisitor handles this type in VisitRecord34.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord34(this);
    }

    #endregion Methods
}
