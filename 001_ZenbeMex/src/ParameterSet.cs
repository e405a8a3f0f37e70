/*
 * Holds seven parts that never change after construction and writes them out in a fixed order:
 * value kind, source, name, key, alt name, text and secondary key. Source, name, alt name and text
 * are required and throw ArgumentNullException when null. Key and secondary key may be null. The
 * value kind is derived from source.bdgn(). Each Copy getter returns the same reference as its
 * plain getter.
 */
using System;
using ZenbeMex.Layout;

internal sealed partial class ParameterSet : NodeBase2
{
	/// <summary>
	/// Unwraps each CompositeValue through GetInner and passes a null one on as null.
	/// </summary>
	public ParameterSet(ArchiveReader sentence, CertificateChain charRange, CompositeValue frames, CertificateChain prohibiting, ByteSource2 stateChars, CompositeValue textcommentScopes)
		: this(sentence, charRange, (frames != null) ? frames.GetInner() : null, prohibiting, stateChars, (textcommentScopes != null) ? textcommentScopes.GetInner() : null)
	{
	}

	public ParameterSet(ArchiveReader sentence, CertificateChain charRange, Asn1Collection frames, CertificateChain prohibiting, ByteSource2 stateChars, Asn1Collection textcommentScopes)
	{
		this.source = (sentence ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928910)));
		this.name = (charRange ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928913)));
		this.key = frames;
		this.altName = (prohibiting ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928924)));
		this.text = (stateChars ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928879)));
		this.secondaryKey = textcommentScopes;
		this.valueKind = (sentence.bdgn() ? HeaderBlock.ewhe : HeaderBlock.ewhc);
	}

	/// <summary>
	/// Returns null for null, and returns an existing ParameterSet unchanged. Anything else is
	/// parsed through ArgumentList.amml.
	/// </summary>
	public static ParameterSet FromObject(object reference)
	{
		if (reference == null)
		{
			return null;
		}
		ParameterSet parameterSet = reference as ParameterSet;
		if (parameterSet != null)
		{
			return parameterSet;
		}
		return new ParameterSet(ArgumentList.amml(reference));
	}

	public static ParameterSet Wrap(SourceStream value, bool serializing)
	{
		return new ParameterSet(ArgumentList.amml(value, serializing));
	}

	/// <summary>
	/// Differs from Wrap only in using ArgumentList.ammm.
	/// </summary>
	public static ParameterSet WrapStrict(SourceStream value, bool serializing)
	{
		return new ParameterSet(ArgumentList.ammm(value, serializing));
	}

	public Asn1Collection GetKey()
	{
		return this.key;
	}

	public Asn1Collection GetKeyCopy()
	{
		return this.key;
	}

	public CertificateChain GetName()
	{
		return this.name;
	}

	public CertificateChain GetAltName()
	{
		return this.altName;
	}

	public ByteSource2 GetText()
	{
		return this.text;
	}

	public ByteSource2 GetTextCopy()
	{
		return this.text;
	}

	public CertificateChain GetAltNameCopy()
	{
		return this.altName;
	}

	public ArchiveReader GetSource()
	{
		return this.source;
	}

	public Asn1Collection GetSecondaryKey()
	{
		return this.secondaryKey;
	}

	public Asn1Collection GetSecondaryKeyCopy()
	{
		return this.secondaryKey;
	}

	public HeaderBlock GetValueKind()
	{
		return this.valueKind;
	}

	public override AsnObject Serialize()
	{
		// The capacity of seven matches the seven parts. The two optional collections go through
		// the three-argument eivr overload with false and the numbers 0 and 1.
		ItemList5 items = new ItemList5(7);
		items.eivr(this.valueKind);
		items.eivr(this.source);
		items.eivr(this.name);
		items.eivr(false, 0, this.key);
		items.eivr(this.altName);
		items.eivr(this.text);
		items.eivr(false, 1, this.secondaryKey);
		return new ValueCollection2(items);
	}

	private readonly HeaderBlock valueKind;

	private readonly ArchiveReader source;

	private readonly CertificateChain name;

	private readonly Asn1Collection key;

	private readonly CertificateChain altName;

	private readonly ByteSource2 text;

	private readonly Asn1Collection secondaryKey;
}
