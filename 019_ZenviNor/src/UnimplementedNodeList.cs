/*
 * A serializable subclass of RectangleEdgeBuilder that adds no members of its own.
 */
using System;

[Serializable]
internal class UnimplementedNodeList : RectangleEdgeBuilder
{
}
