/// <summary>
/// A tree node with a name, level and payload, linked to its parent, first and last child, and
/// previous and next siblings. The constructor sets only the name, level and payload, so every link
/// starts null.
/// </summary>
internal sealed class TreeNode : ImageSourceBase5
{
	internal string Name;
	internal int Level;
	internal NodePayload Payload;
	internal TreeNode Parent;
	internal TreeNode FirstChild;
	internal TreeNode NextSibling;
	internal TreeNode PreviousSibling;
	internal TreeNode LastChild;

	internal TreeNode(ChannelSource source, string name, int level, NodePayload payload)
        : base(source)
	{
		Name = name;
		Level = level;
		Payload = payload;
	}
}
