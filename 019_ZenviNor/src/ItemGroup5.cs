/// <summary>
/// A handle-backed group made of a glyph index map header, three id range maps and a list of entity
/// lists. Subclasses fill the protected fields, and this base only exposes them. The indexer and
/// GetCount read the list, ToArray copies it into a new array on each call, and GetTypeName returns
/// a resource string looked up by id.
/// </summary>
internal class ItemGroup5 : HandleBase2
{
    protected GlyphIndexMap Header;
    protected IdRangeMap Left;
    protected IdRangeMap Right;
    protected IdRangeMap Extra;
    protected System.Collections.Generic.List<EntityList> Items = new System.Collections.Generic.List<EntityList>();
    internal ItemGroup5(long handle, int kind) : base(handle, kind)
    {
    }
    public GlyphIndexMap GetHeader()
    {
        return Header;
    }
    public IdRangeMap GetLeft()
    {
        return Left;
    }
    public IdRangeMap GetRight()
    {
        return Right;
    }
    public IdRangeMap GetExtra()
    {
        return Extra;
    }
    public int GetCount()
    {
        return Items.Count;
    }
    public EntityList this[int index]
    {
        get
        {
            return Items[index];
        }
    }
    public EntityList[] ToArray()
    {
        return Items.ToArray();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::System.String GetTypeName()
    {
        return ResourceStrings2.GetString(-923716378);
    }
}
