/// <summary>
/// Holds an immutable triple of two CertificateChain parts around a HeaderBlock. The public
/// constructor checks each part in order and throws ArgumentNullException for the first null one,
/// and a long becomes a HeaderBlock first. An object or source stream is parsed through
/// ArgumentList, with the lenient factory using ammm instead of amml. A list of any length other
/// than three raises ArgumentException with the count. FromObject returns null for null and returns
/// an existing TripleCompound unchanged. ToComposite emits the parts in stored order.
/// </summary>
internal sealed class TripleCompound : NodeBase2
{
	private readonly CertificateChain first;

	private readonly HeaderBlock second;

	private readonly CertificateChain third;

	private TripleCompound(ArgumentList items)
	{
		int num = items.Count;
		if (num != 3)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + num.ToString(), StringTable2.Lookup(-2077926956));
		}
		first = CertificateChain.Wrap(items[0]);
		second = HeaderBlock.ewhj(items[1]);
		third = CertificateChain.Wrap(items[2]);
	}

	public TripleCompound(CertificateChain first, HeaderBlock second, CertificateChain third)
	{
		if (first == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077926975));
		}
		if (second == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077926914));
		}
		if (third == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077926933));
		}
		this.first = first;
		this.second = second;
		this.third = third;
	}

	public TripleCompound(CertificateChain first, long value, CertificateChain third)
		: this(first, new HeaderBlock(value), third)
	{
	}

	public static TripleCompound FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		return obj as TripleCompound ?? new TripleCompound(ArgumentList.amml(obj));
	}

	public static TripleCompound FromSource(SourceStream source, bool isExplicit)
	{
		return new TripleCompound(ArgumentList.amml(source, isExplicit));
	}

	public static TripleCompound FromSourceLenient(SourceStream source, bool isExplicit)
	{
		return new TripleCompound(ArgumentList.ammm(source, isExplicit));
	}

	public CertificateChain GetFirst()
	{
		return first;
	}

	public HeaderBlock GetSecond()
	{
		return second;
	}

	public CertificateChain GetThird()
	{
		return third;
	}

	public override AsnObject ToComposite()
	{
		return new ValueCollection2(new NodeBase2[] { first, second, third });
	}
}
