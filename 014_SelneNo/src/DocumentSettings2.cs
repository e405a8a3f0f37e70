[Tag]
internal sealed partial class DocumentSettings2 : EntityWithChildren
{
    /// <summary>
    /// Both columns are registered under the same decoded string. They are told apart only by group
    /// codes 330 and 090.
    /// </summary>
    public DocumentSettings2()
    {
        SetStyleRef(ObjectType.IMAGEDEF_REACTOR);
        // The direct casts throw InvalidCastException if the factory returns another property
        // type.
        ClassDuplicateRecordDataString = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, this, StringDecoder.DecodeString(312962718));
        ClassVersion = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312962718));
    }

    /// <summary>
    /// The title and count read and write the column values, so the registered property objects
    /// stay in place.
    /// </summary>
    public string GetTitle()
    {
        return ClassDuplicateRecordDataString.Value;
    }

    public void SetTitle(string value)
    {
        ClassDuplicateRecordDataString.Value = value;
    }

    public int GetCount()
    {
        return ClassVersion.Value;
    }

    public void SetCount(int value)
    {
        ClassVersion.Value = value;
    }
}
