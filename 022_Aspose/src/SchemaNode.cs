internal sealed class SchemaNode: IdTableBase
{
    public SchemaNode()
    {
    }
}
