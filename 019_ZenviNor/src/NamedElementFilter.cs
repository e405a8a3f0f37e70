/*
 * Walks each given node with TreeNodeWalker.efxy and yields evsu of every NamedNode whose evst
 * equals the stored name. With a null name, it also yields each input node and every visited node
 * that is not a NamedNode.
 */
using System.Collections.Generic;

internal sealed class NamedElementFilter : TreeNodeWalker {
    internal string name;
    public NamedElementFilter(string name) {
        this.name = name;
    }
    public override IEnumerable<TreeNode> FilterByName(TreeNode root, IEnumerable<TreeNode> nodes, TraversalOptions options) {
        foreach (TreeNode node in nodes) {
            if (name == null) {
                yield return node;
            }
            // The walk starts at the node itself and ends when efxy returns null. A current node
            // that is not a ContainerNode is passed to efxy as null.
            for (TreeNode current = TreeNodeWalker.efxy(node, node as ContainerNode, node); current != null; current = TreeNodeWalker.efxy(node, current as ContainerNode, current)) {
                if (current is NamedNode namedNode) {
                    if (namedNode.evst() == name) {
                        yield return namedNode.evsu();
                    }
                } else if (name == null) {
                    yield return current;
                }
            }
        }
    }
}
