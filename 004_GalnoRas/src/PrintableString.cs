/*
 * Holds a text value for ASN.1 output as a restricted-alphabet string, optionally checked when
 * built, equal to another only on exact text, and written as its ASCII bytes.
 */
using System;

sealed partial class PrintableString
	: NamedValue
{
	private readonly string value;

	public PrintableString(
		string str,
		bool validate)
	{
		if (str == null)
			throw new ArgumentNullException("str");
		// With validate false any non-null text is kept, even characters IsPrintableText rejects.
		if (validate && !IsPrintableText(str))
			throw new ArgumentException("string contains illegal characters", "str");

		this.value = str;
	}
	
	public static PrintableString GetInstance(object obj)
	{
		// A null argument comes back as null instead of throwing.
		if (obj == null || obj is PrintableString)
		{
			return (PrintableString)obj;
		}

		throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
	}

	public static PrintableString GetInstance(Asn1TaggedObject obj, bool isExplicit)
	{
		PdfObject baseObject = obj.GetBaseObject();

		// An implicitly tagged base object that is not already this type is rebuilt from its octet
		// encoding.
		if (isExplicit || baseObject is PrintableString)
		{
			return GetInstance(baseObject);
		}

		return new PrintableString(DerOctets2.GetInstance(baseObject).GetEncoded());
	}

	public override string Text()
	{
		var r = this;
		return r.value;
	}

	public byte[] GetOctets()
	{
		var r = this;
		return TextEncodingHelper.AsciiStringToBytes(r.value);
	}

	internal override void WriteTo(Asn1OutputStream output)
	{
		var r = output;
		r.agfu(19, this.GetOctets());
	}

	protected override bool IsEqualTo(PdfObject other)
	{
		var r2 = other as PrintableString;

		if (r2 == null)
		{
			return false;
		}

		return value.Equals(r2.value);
	}

	/// <summary>
	/// Accepts only ASCII letters, digits, space and ' ( ) + , - . / : = ?, and an empty string
	/// passes. Example: "A-1" passes, "a@b" fails on @, and "é" fails the 127 test.
	/// </summary>
	public static bool IsPrintableText(string text)
	{
		foreach (var c in text)
		{
			if (c > 127)
			{
				return false;
			}

			if (!char.IsLetterOrDigit(c))
			{
				switch (c)
				{
					case ' ':
					case '\'':
					case '(':
					case ')':
					case '+':
					case ',':
					case '-':
					case '.':
					case '/':
					case ':':
					case '=':
					case '?':
						break;
					default:
						return false;
				}
			}
		}

		return true;
	}
}
