/// <summary>
/// A node holding a ListValue record, an int position and a tag list that is created with the node
/// and never replaced; Accept hands the node to visitor.cfaa, and Kind returns default(NodeKind).
/// </summary>
internal sealed class RecordState : Element3
{
	private ListValue record;

	private int position;

	private readonly AttributeList<string> tags = new AttributeList<string>();

	internal override void Accept(INodeVisitor2 visitor)
	{
		visitor.cfaa(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind Kind()
	{
		return default(NodeKind);
	}

	internal ListValue GetRecord()
	{
		return record;
	}

	internal void SetRecord(ListValue value)
	{
		record = value;
	}

	internal int GetPosition()
	{
		return position;
	}

	internal void SetPosition(int value)
	{
		position = value;
	}

	internal AttributeList<string> GetTags()
	{
		return tags;
	}
}
