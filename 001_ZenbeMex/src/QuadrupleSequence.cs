/*
 * Holds a four-part node made of a kind, a composite spec, a certificate chain and a byte source,
 * and encodes it as a four-element collection. It can be built from three parts with the kind
 * fixed, or from a four-element argument list whose elements are converted one by one. The static
 * factories either return an existing instance or first turn their input into an argument list.
 */
using System;

internal sealed class QuadrupleSequence : NodeBase2
{
	public QuadrupleSequence(CompositeSpec eventHandler, CertificateChain messageId, ByteSource2 paragraphId)
	{
		// The three-part form always uses the ewhf kind and throws on any null part.
		this.kind = HeaderBlock.ewhf;
		this.firstPart = eventHandler ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925796));
		this.secondPart = messageId ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925815));
		this.thirdPart = paragraphId ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925818));
	}
	[Obsolete("Use 'GetInstance' instead")]
	public QuadrupleSequence(ArgumentList seq)
	{
		int count = seq.Count;
		// Any count other than exactly four throws, with the count in the message.
		if (count != 4)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077925773));
		}
		this.kind = HeaderBlock.ewhj((object)seq[0]);
		this.firstPart = CompositeSpec.FromObject(seq[1]);
		this.secondPart = CertificateChain.Wrap(seq[2]);
		this.thirdPart = ByteSource2.cqyu((object)seq[3]);
	}
	static public QuadrupleSequence FromObject(object obj)
	{
		// Null gives null and an existing instance is returned as it is; anything else must
		// convert to an argument list.
		if (obj == null)
		{
			return null;
		}
		QuadrupleSequence ent = obj as QuadrupleSequence;
		if (ent != null)
		{
			return ent;
		}
		return new QuadrupleSequence(ArgumentList.amml(obj));
	}
	static public QuadrupleSequence CreateFromSequence(SourceStream ato, bool boolean0)
	{
		return new QuadrupleSequence(ArgumentList.amml(ato, boolean0));
	}
	static public QuadrupleSequence CreateFromSequenceStrict(SourceStream ato, bool boolean0)
	{
		return new QuadrupleSequence(ArgumentList.ammm(ato, boolean0));
	}
	public HeaderBlock GetKind()
	{
		return this.kind;
	}
	public CompositeSpec GetFirstPart()
	{
		return this.firstPart;
	}
	public CertificateChain GetSecondPart()
	{
		return this.secondPart;
	}
	public ByteSource2 GetThirdPart()
	{
		return this.thirdPart;
	}
	public override AsnObject zip()
	{
		// The elements are written as the kind followed by the three parts, the same indexes the
		// list constructor reads.
		return new ValueCollection2(new NodeBase2[]
		{
			this.kind,
			this.firstPart,
			this.secondPart,
			this.thirdPart
		});
	}
	private readonly HeaderBlock kind;
	private readonly CompositeSpec firstPart;
	private readonly CertificateChain secondPart;
	private readonly ByteSource2 thirdPart;
}
