internal sealed partial class NodeFactory2 : JsonValue
{
    /// <summary>
    /// Every call returns a new NodeFactory2 made from this instance and reader.
    /// </summary>
    internal override Node4 CreateNode(DesignModeState reader)
    {
        return new NodeFactory2(this, reader);
    }
}
