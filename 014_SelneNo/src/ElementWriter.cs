/// <summary>
/// Writes a scene tree depth-first. Write opens an outer element around the root, then calls atte
/// and cntl to finish. WriteNode writes each node with its chosen writer, then its CompositeNode
/// children in index order, then calls cntk.
/// </summary>
internal sealed class ElementWriter
{
	private LazyPackageReader reader;

	public ElementWriter(LazyPackageReader reader)
	{
		this.reader = reader;
	}

	public void Write(SceneNode node)
	{
		reader.GetLazyReader().cntj(StringDecoder.DecodeString(312808385));
		WriteNode(node);
		reader.qzd().atte();
		reader.GetLazyReader().cntl();
	}

	public void WriteNode(SceneNode node)
	{
		CompositeNode val = default(CompositeNode);
		reader.qze(node).WriteTo(node, reader);
		CompositeNode val2 = (object)node as CompositeNode;
		if (val2 != null)
		{
			val = val2;
		}
		if (val != null)
		{
			WriteChildren(val);
		}
		reader.GetLazyReader().cntk();
	}

	private void WriteChildren(CompositeNode parent)
	{
		for (int i = 0; i < parent.ChildCount(); i++)
		{
			WriteNode(parent[i]);
		}
	}
}
