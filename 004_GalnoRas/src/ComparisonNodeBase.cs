/// <summary>
/// Comparison node carrying settable shapes, connections, group info, connector style, id, width
/// and height, along with both a real and a virtual parent. Clone returns a single node and
/// GetShapesCollectionWithGroup returns an array of nodes.
/// </summary>
internal interface ComparisonNodeBase : IComparisonNode2
{
	System.Collections.Generic.List<IDrawingShape> Shapes { get; set; }

	IComparisonNode2 Parent { get; set; }

	System.Collections.Generic.IList<IConnectionInfo> Connects { get; set; }

	ConnectorStyle Style { get; set; }

	int Id { get; set; }

	IComparisonNode2 Clone();

	System.Collections.Generic.IList<ShapeGroupInfo> GroupsCollection { get; set; }

	IComparisonNode2[] GetShapesCollectionWithGroup();

	IComparisonNode2 VirtualParent { get; set; }

	float Width { get; set; }

	float Height { get; set; }
}
