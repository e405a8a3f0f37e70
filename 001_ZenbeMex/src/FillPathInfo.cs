/// <summary>
/// Wraps a CertificateChain built from a ResourceKey2 and an optional NodeBase2. FromObject returns
/// null for null, returns an existing instance as it is, and otherwise parses the object through
/// ArgumentList.amml. The source factories differ only in calling amml or ammm. ToContentInfo pairs
/// the certificate with the intermediate value, while ToCnjFromSource returns the intermediate's
/// own content info.
/// </summary>
internal sealed class FillPathInfo : CertificateChain
{
	public FillPathInfo(ResourceKey2 seq)
		: base(seq)
	{
	}

	public FillPathInfo(ResourceKey2 seq, NodeBase2 info)
		: base(seq, info)
	{
	}

	internal FillPathInfo(ArgumentList arguments)
		: this((ResourceKey2)arguments[0], arguments[1])
	{
	}

	public static FillPathInfo FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is FillPathInfo result)
		{
			return result;
		}
		return new FillPathInfo(ArgumentList.amml(obj));
	}

	public static FillPathInfo FromSource(SourceStream obj, bool explicitTag)
	{
		return new FillPathInfo(ArgumentList.amml(obj, explicitTag));
	}

	public static FillPathInfo FromSourceRaw(SourceStream obj, bool explicitTag)
	{
		return new FillPathInfo(ArgumentList.ammm(obj, explicitTag));
	}

	public AsnObject ToCnjFromSource()
	{
		return GetIntermediate().ToContentInfo();
	}

	public override AsnObject ToContentInfo()
	{
		return new ValueCollection2((NodeBase2)GetCertificate(), GetIntermediate());
	}
}
