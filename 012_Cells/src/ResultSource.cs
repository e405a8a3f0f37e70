/// <summary>
/// Chooses the serializer for a stream by reading a kind code from brna with StreamIO.azem. Groups
/// of codes dispatch to overridable factory methods, each receiving the code it was chosen for.
/// Unknown codes throw ProtocolException2 with 80, and subclasses can replace any factory while
/// keeping this dispatch.
/// </summary>
internal abstract class ResultSource : ResultSourceBase
{
	protected KeyValidator keyValidator;

	public ResultSource(ListOwner owner, KeyValidator validator)
		: base(owner)
	{
		keyValidator = validator;
	}

	public override IDocumentSerializer sad()
	{
		int kind = StreamIO.azem(brna);
		switch (kind)
		{
		case 7:
		case 9:
		case 11:
			return CreateResponseHandler(kind);
		case 3:
		case 5:
			return CreateSecureEnvelope(kind);
		case 16:
		case 18:
		case 20:
			return CreateGroupResult(kind);
		case 17:
		case 19:
			return CreateOrderResult(kind);
		case 1:
			return CreatePayloadContainer();
		default:
			throw new ProtocolException2((byte)80);
		}
	}

	protected virtual IDocumentSerializer CreateResponseHandler(int kind)
	{
		// The validator given to the constructor reaches only response handlers and secure
		// envelopes.
		return new ResponseHandler(kind, brmw, keyValidator, (CodeSpec)null);
	}

	protected virtual IDocumentSerializer CreateSecureEnvelope(int kind)
	{
		return new SecureEnvelope(kind, brmw, keyValidator, (CodeSpec)null);
	}

	protected virtual IDocumentSerializer CreateGroupResult(int kind)
	{
		return new GroupResult(kind, brmw, brmx, brmy, brmz);
	}

	protected virtual IDocumentSerializer CreateOrderResult(int kind)
	{
		return new OrderResult(kind, brmw, brmx, brmy, brmz);
	}

	protected virtual IDocumentSerializer CreatePayloadContainer()
	{
		return new PayloadContainer(brmw);
	}
}
