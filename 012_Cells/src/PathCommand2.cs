/*
 * Pairs one path command character with the nodes it applies to, which are kept in the order
 * AddNode was called.
 */
using System.Collections.Generic;

internal sealed class PathCommand2
{
    internal char Command;
    internal List<ShapeBase4> Nodes = new List<ShapeBase4>();

    internal PathCommand2(char command)
    {
        Command = command;
    }

    internal void AddNode(ShapeBase4 node)
    {
        Nodes.Add(node);
    }
}
