/// <summary>
/// Table that maps uint handles to ValueObjectBase values. Add returns the handle it assigns, Remap
/// moves an entry from an old handle to a new one, and there are three lookups, one of which also
/// takes a GlyphContext.
/// </summary>
internal interface IHandleTable
{
    uint Add(ValueObjectBase value);
    void Remap(uint oldHandle, uint newHandle);
    ValueObjectBase Get(uint handle);
    ValueObjectBase Find(uint handle);
    ValueObjectBase Resolve(GlyphContext context, uint handle);
}
