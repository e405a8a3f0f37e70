/// <summary>
/// Wraps an ArgumentList as a node whose ToAsnObject returns that list. The factories build it from
/// an object, a stream or font settings.
/// </summary>
internal sealed class SequenceWrapper2 : NodeBase2
{
	private readonly ArgumentList items;

	private SequenceWrapper2(ArgumentList d)
	{
		this.items = d;
	}

	public SequenceWrapper2(FontSetting[] d)
	{
		// The array is used as NodeBase2[] so that ValueCollection2.FromDescriptors can take it.
		NodeBase2[] array = d;
		this.items = ValueCollection2.FromDescriptors(array);
	}

	public static SequenceWrapper2 FromObject(object d)
	{
		// A null input gives null, and an existing wrapper is returned unchanged rather than
		// wrapped twice.
		if (d == null)
		{
			return null;
		}
		SequenceWrapper2 wrapper = d as SequenceWrapper2;
		if (wrapper != null)
		{
			return wrapper;
		}
		return new SequenceWrapper2(ArgumentList.GetInstance(d));
	}

	public static SequenceWrapper2 FromNode(SourceStream d, bool e)
	{
		return new SequenceWrapper2(ArgumentList.GetInstance(d, e));
	}

	public static SequenceWrapper2 FromNodeRaw(SourceStream d, bool e)
	{
		return new SequenceWrapper2(ArgumentList.GetInstanceRaw(d, e));
	}

	public override AsnObject ToAsnObject()
	{
		return this.items;
	}
}
