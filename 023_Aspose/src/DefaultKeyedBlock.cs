/// <summary>
/// Makes sure a lookup table exists, creating one with BufferFactory.Create(8) if it is unset,
/// before the base class builds it.
/// </summary>
internal sealed class DefaultKeyedBlock : LookupTableTransform
{
    public DefaultKeyedBlock() {}

    protected override void BuildLookupTable()
    {
        if (Table == null)
        {
            Table = BufferFactory.Create(8);
        }
        base.BuildLookupTable();
    }
}
