/*
 * ASN.1 choice holding one of two codes: a numeric code from 1 to 999, stored as an octet-string
 * wrapper, or an alphabetic code of at most three characters, stored as a printable string.
 * FromObject rebuilds a code from either inner form through the constructors, so the range and
 * length checks run again.
 */
using System;

internal sealed class MixedCode : AsnEncodable, IAsn1Choice
{
	internal AsnEncodable inner;

	public MixedCode(int numericCode)
	{
		if (numericCode > 999 || numericCode < 1)
		{
			throw new ArgumentException("wrong size in numeric code : not in (" + 1 + ".." + 999 + ")");
		}
		inner = new OctetStringWrapper(numericCode);
	}

	public MixedCode(string alphabeticCode)
	{
		if (alphabeticCode.Length > 3)
		{
			throw new ArgumentException("wrong size in alphabetic code : max size is " + 3);
		}
		inner = new PrintableString(alphabeticCode);
	}

	public static MixedCode FromObject(object obj)
	{
		if (obj == null || obj is MixedCode)
		{
			return (MixedCode)obj;
		}
		if (obj is OctetStringWrapper)
		{
			OctetStringWrapper numeric = OctetStringWrapper.FromObject(obj);
			int code = numeric.ToBigInteger().ahaq();
			return new MixedCode(code);
		}
		if (obj is PrintableString)
		{
			PrintableString printable = PrintableString.GetInstance(obj);
			return new MixedCode(printable.Text());
		}
		throw new ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
	}

	public bool IsAlphabetic()
	{
		return inner is PrintableString;
	}

	/// <summary>
	/// Casts without checking, so calling this on a numeric code throws InvalidCastException; test
	/// IsAlphabetic first. GetNumericCode has the mirror rule.
	/// </summary>
	public string GetAlphabeticCode()
	{
		return ((PrintableString)inner).Text();
	}

	public int GetNumericCode()
	{
		return ((OctetStringWrapper)inner).ToBigInteger().ahaq();
	}

	public override PdfObject GetContent()
	{
		return inner.GetContent();
	}
}
