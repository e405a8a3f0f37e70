/// <summary>
/// Fluent wrapper over a RequestBuilder. Each Add method forwards a non-null argument to one
/// builder step and returns this for chaining. Build wraps the built request twice.
/// </summary>
internal sealed class QueryBuilder2
{
	public QueryBuilder2 AddFilter(ExtensionData msgFileDef)
	{
		// Null arguments are ignored here and in the other Add methods, leaving that part of the
		// request unset.
		if (msgFileDef != null)
		{
			this.builder.WithExtensions(msgFileDef);
		}
		return this;
	}

	public QueryBuilder2 AddFilter(AlternateKey simMsgDef)
	{
		if (simMsgDef != null)
		{
			this.builder.WithCertificate(simMsgDef);
		}
		return this;
	}

	public QueryBuilder2 AddWrappedFilter(BigNumber2 tormenexMsgDef)
	{
		if (tormenexMsgDef != null)
		{
			// The argument is wrapped in a Header before being passed on.
			this.builder.WithClientHello(new Header(tormenexMsgDef));
		}
		return this;
	}

	public QueryBuilder2 AddOrder(AlternateKey simMsgDef)
	{
		if (simMsgDef != null)
		{
			this.builder.WithFinished(simMsgDef);
		}
		return this;
	}

	public ContextAccessor Build()
	{
		return new ContextAccessor(new AlgorithmIdentifier3(this.builder.Build()));
	}

	private readonly RequestBuilder builder = new RequestBuilder();
}
