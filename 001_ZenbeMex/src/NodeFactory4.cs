/// <summary>
/// Creates the stream buffers for the supported kinds of operations.
/// </summary>
internal sealed class NodeFactory4 : OperatorBase
{
	public NodeFactory4()
	{
	}

	/// <summary>
	/// Every method passes kind unchanged to the buffer it builds. A plain open with only kind
	/// gives a PlainStreamBuffer.
	/// </summary>
	public override IStreamBuffer Open(int kind)
	{
		return new PlainStreamBuffer(kind);
	}

	/// <summary>
	/// A validator or a series reference both yield a ValidatedStreamBuffer.
	/// </summary>
	public override IStreamBuffer Open(int kind, ITokenValidator validator)
	{
		return new ValidatedStreamBuffer(kind, validator);
	}

	public override IStreamBuffer Open(int kind, SeriesRef reference)
	{
		return new ValidatedStreamBuffer(kind, reference);
	}

	/// <summary>
	/// Shared opens with a validator or a series reference yield an EncodedStream, while a shared
	/// open with only kind yields a SharedStreamBuffer.
	/// </summary>
	public override IStreamBuffer OpenShared(int kind, ITokenValidator validator)
	{
		return new EncodedStream(kind, validator);
	}

	public override IStreamBuffer OpenShared(int kind, SeriesRef reference)
	{
		return new EncodedStream(kind, reference);
	}

	public override IStreamBuffer OpenShared(int kind)
	{
		return new SharedStreamBuffer(kind);
	}

	public override IStreamBuffer Create(int kind)
	{
		return new CreatedStreamBuffer(kind);
	}

	/// <summary>
	/// Opening by identifier builds the same CreatedStreamBuffer type as Create.
	/// </summary>
	public override IStreamBuffer Open(int kind, Identifier identifier)
	{
		return new CreatedStreamBuffer(kind, identifier);
	}

	public override IStreamBuffer Reserve(int kind)
	{
		return new ReservedStreamBuffer(kind);
	}

	/// <summary>
	/// A shared open by identifier builds the same ReservedStreamBuffer type as Reserve.
	/// </summary>
	public override IStreamBuffer OpenShared(int kind, Identifier identifier)
	{
		return new ReservedStreamBuffer(kind, identifier);
	}

	/// <summary>
	/// Both cipher overloads return a CipherSession: one from a blob store and validator, the other
	/// from a key source, series reference and identifier.
	/// </summary>
	public override IStreamBuffer Open(int kind, IBlobStore store, ITokenValidator validator)
	{
		return new CipherSession(kind, store, validator);
	}

	public override IStreamBuffer Open(int kind, IKeySource keySource, SeriesRef reference, Identifier identifier)
	{
		return new CipherSession(kind, keySource, reference, identifier);
	}

	public override IStreamBuffer Attach(int kind)
	{
		return new AttachedStreamBuffer(kind);
	}

	/// <summary>
	/// A digest pair with a predicate, or raw key material, both give a DigestStreamBuffer.
	/// </summary>
	public override IStreamBuffer Open(int kind, IDigestPair digests, IPredicate predicate)
	{
		return new DigestStreamBuffer(kind, digests, predicate);
	}

	public override IStreamBuffer Open(int kind, KeyMaterial4 material)
	{
		return new DigestStreamBuffer(kind, material);
	}
}
