/*
 * Wraps one ASN.1 value as its only state. A syj or Asn1Object argument is stored directly; bbb
 * and Asn1Converter arguments are stored inside an ElementFactory3 built with false and 0. Wrap
 * tries its forms in a fixed order and returns null when none matches. Unwrap converts Source2
 * content through Asn1Converter.egcd, and ToHexKey delegates to the stored content.
 */
using System;

internal sealed class KeyIdentifierWrapper : Asn1Encodable, iyg
{
	private readonly Asn1Encodable content;

	public KeyIdentifierWrapper(syj sskid)
	{
		if (sskid == null)
			throw new ArgumentNullException(StringTable.cgza(1245997222));
		this.content = sskid;
	}

	public KeyIdentifierWrapper(bbb sidts)
	{
		this.content = new ElementFactory3(false, 0, (Asn1Encodable)sidts);
	}

	[Obsolete("Use constructor taking a 'SubjectKeyIdentifier' instead")]
	public KeyIdentifierWrapper(Asn1Converter id)
	{
		this.content = new ElementFactory3(false, 0, (Asn1Encodable)id);
	}

	[Obsolete("Will be removed")]
	public KeyIdentifierWrapper(Asn1Object kid)
	{
		if (kid == null)
			throw new ArgumentNullException(StringTable.cgza(1245997203));
		this.content = kid;
	}

	public static KeyIdentifierWrapper Wrap(Asn1Encodable o)
	{
		if (o == null)
			throw new ArgumentNullException(StringTable.cgza(1245997192));
		if (o is KeyIdentifierWrapper)
			return (KeyIdentifierWrapper)o;
		// Order matters: an object that syj.eclt accepts never reaches the Source2 or type checks
		// below. An existing wrapper is returned itself rather than wrapped again.
		syj s = syj.eclt(o);
		if (s != null)
			return new KeyIdentifierWrapper(s);

		Source2 t = Source2.bqrl(o);
		if (t != null && t.bqro(0))
			return new KeyIdentifierWrapper(bbb.ahea(t, false));
		if (o is Asn1Converter)
			return new KeyIdentifierWrapper((Asn1Converter)o);
		if (o is Asn1Object)
			return new KeyIdentifierWrapper((Asn1Object)o);
		return null;
	}

	public bool IsSequence()
	{
		return this.content is Source2;
	}

	public Asn1Encodable Unwrap()
	{
		if (this.content is Source2)
		{
			return Asn1Converter.egcd(((Source2)this.content), false);
		}
		return this.content;
	}

	public override Asn1Object ToHexKey()
	{
		return this.content.ToHexKey();
	}
}
