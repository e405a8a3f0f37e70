[Tag]
internal partial class UnderlayConfig : EntityWithChildren
{
    /// <summary>
    /// Registers two string columns under the same decoded string, with group codes 001 and 002.
    /// </summary>
    public UnderlayConfig():base()
    {
        SetStyleRef(ObjectType.UNDERLAYDEFINITION);
        // The direct casts throw InvalidCastException if the factory returns a different property
        // type.
        Filepath = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312964723));
        Name = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312964723));
    }

    /* GET SET */
    public StringProperty GetPrimarySetting()
    {
        // "Primary" is backed by Filepath and "secondary" by Name.
        return Filepath;
    }
    /// <summary>
    /// This replaces the StringProperty object itself rather than its Value.
    /// </summary>
    public void SetPrimarySetting(StringProperty value)
    {
        this.Filepath = value;
    }
    public StringProperty GetSecondarySetting()
    {
        return Name;
    }
    public void SetSecondarySetting(StringProperty value)
    {
        this.Name = value;
    }

}
