/*
 * Merges a node with a reference node on a chosen side and takes an INodeReplacer.
 */
using ZenbeMex;

internal interface INodeMerger
{
    Node MergeNodes(Node node, Node refNode, bool isPreviousSibling, INodeReplacer notifyActionInternal);
}
