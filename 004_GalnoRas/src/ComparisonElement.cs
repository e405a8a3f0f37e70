/// <summary>
/// Comparison node with settable address, sub-address, description and name, both a parent and a
/// virtual parent, and a Clone returning IComparisonNode2.
/// </summary>
internal interface ComparisonElement : IComparisonNode2
{
	string Address { get; set; }

	string SubAddress { get; set; }

	string Description { get; set; }

	string Name { get; set; }

	IComparisonNode2 VirtualParent { get; set; }

	IComparisonNode2 Parent { get; set; }

	IComparisonNode2 Clone();
}
