/// <summary>
/// Holds a required ResourceKey2 and an optional NodeBase2 parameter node, built directly or from
/// an ArgumentList of one or two elements. Archive writes them back in that order as a
/// ValueCollection2.
/// </summary>
internal sealed class AlgorithmIdentifier : NodeBase2 {
	private readonly ResourceKey2 algorithm;

	private readonly NodeBase2 parameters;

	public AlgorithmIdentifier(ResourceKey2 algorithm) : this(algorithm, null) {
	}

	public AlgorithmIdentifier(ResourceKey2 algorithm, NodeBase2 parameters) {
		// A null algorithm is rejected here; null parameters are allowed and mean the second
		// element is absent.
		this.algorithm = algorithm ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077922318));
		this.parameters = parameters;
	}

	[System.Obsolete("Use 'GetInstance' instead")]
	public AlgorithmIdentifier(ArgumentList sequence) {
		int count = sequence.Count;
		// Only lists of one or two elements are accepted, and the message includes the actual
		// count.
		if (count < 1 || count > 2) {
			throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077922321));
		}
		algorithm = ResourceKey2.GetInstance(sequence[0]);
		if (count > 1) {
			parameters = sequence[1];
		}
	}

	/// <summary>
	/// Null maps to null and an existing AlgorithmIdentifier is returned as is, so no new object is
	/// built for it.
	/// </summary>
	public static AlgorithmIdentifier GetInstance(object source) {
		if (source == null) {
			return null;
		}
		AlgorithmIdentifier identifier = source as AlgorithmIdentifier;
		if (identifier != null) {
			return identifier;
		}
		return new AlgorithmIdentifier(ArgumentList.FromObject(source));
	}

	public static AlgorithmIdentifier GetTagged(SourceStream stream, bool explicitTag) {
		return new AlgorithmIdentifier(ArgumentList.FromStream(stream, explicitTag));
	}

	public static AlgorithmIdentifier GetOptionalTagged(SourceStream stream, bool explicitTag) {
		return new AlgorithmIdentifier(ArgumentList.ReadFromStream(stream, explicitTag));
	}

	public ResourceKey2 GetAlgorithm() {
		return algorithm;
	}

	public NodeBase2 GetParameters() {
		return parameters;
	}

	public AsnObject GetParametersAsn1() {
		return parameters?.Archive();
	}

	public override AsnObject Archive() {
		ItemList5 items = new ItemList5(2);
		items.Add(algorithm);
		items.AddOptional(parameters);
		return new ValueCollection2(items);
	}
}
