/*
 * Serializes GarmenixPathFigure nodes under a decoded tag name and stores aoqz() as a single
 * attribute. Reading creates a new figure and sets that value only when the parser finds a boolean
 * under the same attribute name; otherwise the figure keeps its default.
 */
using System.Runtime.CompilerServices;
using Aspose.Rendering;

internal sealed class PathFigureSerializer : NodeSerializer
{
    [SpecialName]
    protected override string GetTagName()
    {
        return StringTable.DecodeString(2109718222);
    }

    public override bool Accepts(GarmenixNode node)
    {
        return node is GarmenixPathFigure;
    }

    protected override void WriteContent(GarmenixNode node, StreamBackedSource2 target)
    {
        GarmenixPathFigure figure = node as GarmenixPathFigure;
        target.GetCache().ajwy(StringTable.DecodeString(2109718271), figure.aoqz());
    }

    protected override GarmenixNode CreateNode(NodeValueParser parser)
    {
        GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
        bool isClosed;
        if (parser.TryGetBoolean(StringTable.DecodeString(2109718271), out isClosed))
        {
            garmenixPathFigure.aoqz(isClosed);
        }
        return garmenixPathFigure;
    }
}
