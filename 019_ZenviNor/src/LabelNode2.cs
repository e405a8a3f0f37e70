/// <exclude />
/// <summary>
/// Represents event arguments with special properties to be used from factory methods.
/// </summary>
internal sealed partial class LabelNode2 : EntryEventArgs
{
	/// <summary>
	/// The stage is set before the header value, so the node is fully configured when it is
	/// returned.
	/// </summary>
	internal static LabelNode2 CreateWithValue(string name, DataValue value, int stage)
	{
		LabelNode2 node = new LabelNode2(name, DataType2.Value);
		node.SetStage(stage);
		node.SetHeader(value);
		return node;
	}

	/// <summary>
	/// Blank and alternate nodes carry only a name and a type; no stage or header value is set.
	/// </summary>
	internal static LabelNode2 CreateBlank(string name)
	{
		return new LabelNode2(name, DataType2.Blank);
	}

	internal static LabelNode2 CreateAlternate(string name)
	{
		return new LabelNode2(name, DataType2.Alternate);
	}
}
