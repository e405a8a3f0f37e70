/// <summary>
/// Wraps a Header that GetIdentity exposes as the ASN.1 object, with seven shared instances built
/// from KindCode values. GetDescriptor passes on the header's abwx() result.
/// </summary>
internal sealed class KindValue : SerializableBase
{
	private readonly Header header;

	public static readonly KindValue Value0 = new KindValue(KindCode.Code0);

	public static readonly KindValue Value1 = new KindValue(KindCode.Code1);

	public static readonly KindValue Value2 = new KindValue(KindCode.Code2);

	public static readonly KindValue Value3 = new KindValue(KindCode.Code3);

	public static readonly KindValue Value4 = new KindValue(KindCode.Code4);

	public static readonly KindValue Value5 = new KindValue(KindCode.Code5);

	public static readonly KindValue Value6 = new KindValue(KindCode.Code6);

	private KindValue(Header rnf)
	{
		this.header = rnf;
	}

	/// <summary>
	/// Returns an existing KindValue as is and wraps a Header in a new instance. Anything else,
	/// null included, reaches the ArgumentException branch.
	/// </summary>
	public static KindValue FromObject(object value)
	{
		if (value is KindValue)
		{
			return (KindValue)value;
		}
		if (value is Header)
		{
			return new KindValue((Header)value);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188232756));
	}

	public BigNumber2 GetDescriptor()
	{
		return header.abwx();
	}

	public override Asn1Object GetIdentity()
	{
		return header;
	}
}
