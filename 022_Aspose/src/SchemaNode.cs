internal sealed partial class SchemaNode: IdTableBase
{
    /// <summary>
    /// Parameterless constructor with an empty body; any setup comes from IdTableBase.
    /// </summary>
    public SchemaNode()
    {
    }
}
