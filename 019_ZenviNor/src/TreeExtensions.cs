using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dgn.V8.Model.Tree;

/// <summary>
/// A Class which implements helper methods for walking Tree.
/// </summary>
internal static class TreeExtensions
{
    /// <summary>
    /// A recursive entry point method for enumerating all the nodes in a Tree
    /// until the last child of the Tree.
    /// </summary>
    /// <param name="rootTree"></param>
    /// <returns>IEnumerable<TreeNode></returns>
    public static IEnumerable<TreeNode> Flatten(this Tree rootTree)
    {
        // for each rootNode
        foreach (var childNode in rootTree.Nodes.Flatten())
        {
            // Yields each root node and then its descendants depth-first, parents before children.
            yield return childNode;
        }
    }

    /// <summary>
    /// A recursive entry point method for enumerating all the nodes in a TreeNodeCollection
    /// until the last child of the TreeNodeCollection.
    /// </summary>
    /// <param name="MainTree"></param>
    /// <returns>IEnumerable<TreeNode></returns>
    public static IEnumerable<TreeNode> Flatten(this TreeNodeCollection MainTree)
    {
        // foreach of the nodes inside the collection
        foreach (TreeNode TreeNode in MainTree)
        {
            // Pre-order: a node is yielded before any of its children, so callers see parents
            // first.
            yield return TreeNode;
            // for each child node inside TreeNode.Nodes
            foreach (TreeNode childNode in TreeNode.Nodes.Flatten())
            {
                // Each nesting level adds one more iterator layer, so very deep trees cost time in
                // proportion to depth for every yielded node.
                yield return childNode;
            }
        }
    }

    /// <summary>
    /// A recursive entry point method for enumerating all the nodes in a TreeNode
    /// until the last child of the TreeNode.
    /// </summary>
    /// <param name="MainTreeNode"></param>
    /// <returns>IEnumerable<TreeNode></returns>
    public static IEnumerable<TreeNode> Flatten(this TreeNode MainTreeNode)
    {
        // yield the node itself
        yield return MainTreeNode;

        // Traverse through each node collection inside
        foreach (TreeNode childNode in MainTreeNode.Nodes.Flatten())
        {
            // The node itself comes first, then its whole subtree in the same depth-first order.
            yield return childNode;
        }
    }
}
