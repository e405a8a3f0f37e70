/// <summary>
/// Links a keyed node to another node. When the node's content group holds one particular entry,
/// that entry's reference target is resolved through the path source and kept as the linked node.
/// Otherwise the linked node stays null.
/// </summary>
internal sealed class ProfileLinker {
    private KeyedNodeBase node;
    private KeyedNodeBase linkedNode;
    private PathSource pathSource;
    public ProfileLinker(KeyedNodeBase node, PathSource pathSource) {
        this.node = node;
        this.pathSource = pathSource;
        if (((object)node.GetContent() as NamedResourceGroup).Contains(StringTable.Get(1625565630))) {
            linkedNode = this.pathSource.Resolve(((object)((object)node.GetContent() as NamedResourceGroup).GetItem(StringTable.Get(1625565630)) as ReferenceValue).GetTarget());
        }
    }
}
