/// <summary>
/// CreateModel returns a new AcdsSchemaObject on every call.
/// </summary>
[Label]
internal sealed class ObjectFactory6 : ObjectFactory3
{
    public ObjectFactory6() { }

    public CadNamedObjectBase CreateModel()
    {
        return new AcdsSchemaObject();
    }
}
