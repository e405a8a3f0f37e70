internal sealed partial class CertificateTemplate : NodeBase2
{
	private readonly HeaderBlock versionBlock;

	private readonly HeaderBlock rightKey;

	private readonly CertificateChain mode;

	private readonly CertificateChain2 options;

	private readonly PairExpression provider;

	private readonly CertificateChain2 reference;

	private readonly PairRecord policy;

	private readonly ContextRef2 optionalFirst;

	private readonly ContextRef2 optionalSecond;

	private readonly OrderedMap2 extra;

	private readonly ArgumentList cachedArguments;

	/// <summary>
	/// Six components are required and throw ArgumentNullException when null. A null version block
	/// falls back to HeaderBlock.Default, and the two optional references and the extra map may
	/// stay null. The cached argument list is cleared, so Encode always builds its output from the
	/// fields for objects made here.
	/// </summary>
	public CertificateTemplate(HeaderBlock versionBlock, HeaderBlock rightKey, CertificateChain mode, CertificateChain2 options, PairExpression provider, CertificateChain2 reference, PairRecord policy, ContextRef2 optionalFirst, ContextRef2 optionalSecond, OrderedMap2 extra)
	{
		this.versionBlock = versionBlock ?? HeaderBlock.Default;
		this.rightKey = rightKey ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952505));
		this.mode = mode ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952452));
		this.options = options ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952471));
		this.provider = provider ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952474));
		this.reference = reference ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952429));
		this.policy = policy ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077952440));
		this.optionalFirst = optionalFirst;
		this.optionalSecond = optionalSecond;
		this.extra = extra;
		cachedArguments = null;
	}

	/// <summary>
	/// Returns null for null input and the same instance when the object already is a template. Any
	/// other object is parsed into an argument list, and a new template is built from it.
	/// </summary>
	public static CertificateTemplate FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}

		CertificateTemplate template;
		template = source as CertificateTemplate;
		return (template != null) 
			? template 
			: new CertificateTemplate(ArgumentList.Parse(source));
	}

	public static CertificateTemplate FromSource(SourceStream source, bool isExplicit)
	{
		return new CertificateTemplate(ArgumentList.Parse(source, isExplicit));
	}

	public static CertificateTemplate FromSourceStrict(SourceStream source, bool isExplicit)
	{
		return new CertificateTemplate(ArgumentList.ParseStrict(source, isExplicit));
	}

	/// <summary>
	/// The stored version value is offset by one, so a stored 0 reports version 1.
	/// </summary>
	public int GetVersion()
	{
		return versionBlock.GetIntValue() + 1;
	}

	public HeaderBlock GetLeftKey()
	{
		return versionBlock;
	}

	public HeaderBlock GetRightKey()
	{
		return rightKey;
	}

	public CertificateChain GetMode()
	{
		return mode;
	}

	public CertificateChain2 GetOptions()
	{
		return options;
	}

	public PairExpression GetProvider()
	{
		return provider;
	}

	/// <summary>
	/// The provider's start and end are the left and right halves of its pair expression.
	/// </summary>
	public Expression2 GetProviderStart()
	{
		return GetProvider().GetLeft();
	}

	public Expression2 GetProviderEnd()
	{
		return GetProvider().GetRight();
	}

	public CertificateChain2 GetReference()
	{
		return reference;
	}

	public PairRecord GetPolicy()
	{
		return policy;
	}

	public ContextRef2 GetOptionalFirst()
	{
		return optionalFirst;
	}

	public ContextRef2 GetOptionalSecond()
	{
		return optionalSecond;
	}

	public OrderedMap2 GetExtra()
	{
		return extra;
	}

	/// <summary>
	/// A cached argument list is returned unchanged when the setting is absent or matches the
	/// expected value. In every other case the sequence is rebuilt from the fields.
	/// </summary>
	public override AsnObject Encode()
	{
		string setting;
		if (cachedArguments != null)
		{
			setting = TypeNameFormatter2.GetSetting(StringTable2.Lookup(-2077952443));
			if (setting == null || TypeNameFormatter2.MatchesSetting(StringTable2.Lookup(-2076897078), setting))
			{
				return cachedArguments;
			}
		}

		ItemList5 items = new ItemList5(10);
		// The version block is added as an item tagged 0 only when HasValue(0) returns false;
		// otherwise it is left out of the encoding.
		if (!versionBlock.HasValue(0))
		{
			items.Add(new CurveFactory(true, 0, versionBlock));
		}

		// The six required parts follow in this fixed order, which sets their positions in the
		// encoded sequence.
		items.Add(new NodeBase2[]
		{
			rightKey,
			mode,
			options,
			provider,
			reference,
			policy
		});
		// The optional parts get tags 1, 2 and 3. The first two pass false, while the extra map
		// passes true, the same flag the version item uses.
		items.Add(false, 1, optionalFirst);
		items.Add(false, 2, optionalSecond);
		items.Add(true, 3, extra);
		return new ValueCollection2(items);
	}
}
