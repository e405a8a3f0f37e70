/// <summary>
/// Collects the labels of entry nodes by node index.
/// </summary>
internal sealed class ResourceCollector : ElementVisitor2
{
    private readonly IntKeyDictionary<string> labels = new IntKeyDictionary<string>();

    /// <summary>
    /// Stores the label of the node content, if any
    /// </summary>
    public override void EnterNode(ArchiveEntryNode node)
    {
        VisitableNode4 styleAttr = node.GetValue() as VisitableNode4;
        if (styleAttr != null)
        {
            // Only nodes whose value is a VisitableNode4 get an entry, keyed by node index.
            this.labels.Add(node.GetIndex(), styleAttr.GetLabel());
        }
    }

    /// <summary>
    /// Gets the label for the specified node index
    /// </summary>
    public string GetEntry(int nodeIndex)
    {
        // Only indices stored by EnterNode have entries here.
        return this.labels[nodeIndex];
    }
}
