/// <summary>
/// Pairs an algorithm key with its parameters. It is built from both values directly or from a
/// two-item list, and turns back into a two-item list through GetDataHandle.
/// </summary>
internal sealed class AlgorithmIdentifier : DocumentHandleBase
{
	private readonly ItemKey2 algorithm;

	private readonly AlgorithmParameters parameters;

	private AlgorithmIdentifier(ValueList2 items)
	{
		int count = items.Count;
		// Any list length other than 2 throws ArgumentException with the actual count appended to
		// the message.
		if (count != 2)
		{
			throw new System.ArgumentException(StringTable.Get(1246002690) + count.ToString(), StringTable.Get(1245980686));
		}
		algorithm = ItemKey2.FromObject((object)items[0]);
		parameters = AlgorithmParameters.FromObject((object)items[1]);
	}

	public AlgorithmIdentifier(ItemKey2 algorithm, AlgorithmParameters parameters)
	{
		// Unlike the list constructor, this one rejects a null key or null parameters.
		this.algorithm = algorithm ?? throw new System.ArgumentNullException(StringTable.Get(1245982715));
		this.parameters = parameters ?? throw new System.ArgumentNullException(StringTable.Get(1245982704));
	}

	public static AlgorithmIdentifier GetInstance(object source)
	{
		// Null input yields null, an existing instance is returned as is, and anything else is
		// read as a list.
		if (source == null)
		{
			return (AlgorithmIdentifier)null;
		}
		AlgorithmIdentifier identifier = source as AlgorithmIdentifier;
		if (identifier != null)
		{
			return identifier;
		}
		return new AlgorithmIdentifier(ValueList2.GetInstance(source));
	}

	public static AlgorithmIdentifier GetTagged(ValueSource2 source, bool isExplicit)
	{
		return new AlgorithmIdentifier(ValueList2.GetInstance(source, isExplicit));
	}

	/// <summary>
	/// Differs from GetTagged only in which ValueList2 factory reads the source.
	/// </summary>
	public static AlgorithmIdentifier GetTaggedExplicit(ValueSource2 source, bool isExplicit)
	{
		return new AlgorithmIdentifier(ValueList2.GetInstanceExplicit(source, isExplicit));
	}

	public ItemKey2 GetAlgorithm()
	{
		return algorithm;
	}

	public AlgorithmParameters GetParameters()
	{
		return parameters;
	}

	public override Asn1Object GetDataHandle()
	{
		return (Asn1Object)new ItemList2((DocumentHandleBase)algorithm, (DocumentHandleBase)parameters);
	}
}
