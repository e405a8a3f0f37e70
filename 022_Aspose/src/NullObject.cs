/// <summary>
/// An IdTableBase subtype with no fields and only a parameterless constructor.
/// </summary>
internal sealed class NullObject: IdTableBase
{
    public NullObject()
    {
    }
}
