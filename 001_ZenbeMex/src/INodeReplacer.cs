/*
 * Replaces an old Node with a new Node in one call.
 */
using ZenbeMex;

internal interface INodeReplacer
{
    void Replace(Node oldNode, Node newNode);
}
