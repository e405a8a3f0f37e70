/// <summary>
/// Singly linked name node with a mark flag. IsValid passes the name to a handler from
/// EmbeddedResourceLoader and casts its result to bool.
/// </summary>
internal sealed class NameNode
{
	internal bool IsMarked;
	internal NameNode Next;
	internal string Name;
	internal NameNode(string name, NameNode next)
	{
		this.Name = name;
		this.Next = next;
	}
	internal static bool IsValid(string name)
	{
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188955583), new object[]
		{
			name
		});
	}
}
