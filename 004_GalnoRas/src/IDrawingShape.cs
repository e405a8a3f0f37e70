/*
 * Drawing shape node in a comparison tree. It carries a name, a long id, a ShapeStyle2 style, text
 * paragraphs, hyperlinks, and connectors held both as a list and as a connector set. It has a
 * parent and a separate virtual parent, exposes a master object and master name, and stores float
 * position, size and page height. Clone returns an IComparisonNode2.
 */
using System.Collections.Generic;

internal interface IDrawingShape : IComparisonNode2
{
    string Name { get; set; }

    IComparisonNode2 Parent { get; set; }

    IList<IDiagramShape> Connectors { get; set; }

    List<ITextNode> Paragraphs { get; set; }

    IConnectorSet ConnectorsFriend { get; set; }

    ShapeStyle2 Style { get; set; }

    long Id { get; set; }

    List<ComparisonElement> Hyperlinks { get; set; }

    IComparisonNode2 VirtualParent { get; set; }

    IComparisonNode2 Clone();

    object GetMasterObject();

    string GetMasterName();

    string GetText();

    float X { get; set; }

    float Y { get; set; }

    float Width { get; set; }

    float Height { get; set; }

    float PageHeight { get; set; }
}
