/// <summary>
/// Unpacks an AlgorithmIdentifier4 in the constructor. A MapNodeFactory built from its inner value
/// yields an attribute set, a Signature and optional parameters. The signature's algorithm and an
/// EncodedBlob2 stream form the binder that builds the member list. The getters return these fixed
/// results. CreateDecoder returns null when the factory gave no parameters, and ReadData serializes
/// the source again.
/// </summary>
internal sealed class DocumentReader
{
	internal BindingList members;

	internal AlgorithmIdentifier4 source;

	private Algorithm algorithm;

	private AttributeSet2 parameters;

	public DocumentReader(AlgorithmIdentifier4 identifier)
	{
		source = identifier;
		MapNodeFactory factory = MapNodeFactory.bwdd(identifier.GetInner());
		AttributeSet2 attributeSet = factory.bwdf();
		Signature signature = factory.bwdg();
		algorithm = signature.atuv();
		IStreamSource streamSource = new EncodedBlob2(signature.atuw().bjvb());
		MemberBinder key = new AlgorithmRegistry2.InstanceBinder(algorithm, streamSource);
		members = AlgorithmRegistry2.CreateMemberSet(attributeSet, key);
		parameters = factory.bwdh();
	}

	public Algorithm GetHeader()
	{
		return algorithm;
	}

	public string GetName()
	{
		return algorithm.GetIdentifier().bpmt();
	}

	public BindingList GetReader()
	{
		return members;
	}

	public AlgorithmIdentifier4 GetSource()
	{
		return source;
	}

	public KeyReader CreateDecoder()
	{
		if (parameters == null)
		{
			return null;
		}
		return new KeyReader(parameters);
	}

	public byte[] ReadData()
	{
		return source.Serialize();
	}
}
