/*
 * Holds a non-null string, optionally checked by IsPrintableString, and writes it as ASCII octets
 * under tag 18. Equality compares the stored strings ordinally and treats any other type as
 * unequal.
 */
using System;

internal sealed partial class PrintableStringValue : NamedValue
{
	private readonly string content;

	public PrintableStringValue(string str, bool validate)
	{
		if (str == null)
		{
			throw new ArgumentNullException("str");
		}
		// Checking is optional. With validate false any characters are kept and only later pass
		// through AsciiStringToBytes in GetOctets.
		if (validate && !IsPrintableString(str))
		{
			throw new ArgumentException("string contains illegal characters", "str");
		}
		content = str;
	}

	public static PrintableStringValue FromObject(object obj)
	{
		if (obj == null || obj is PrintableStringValue)
		{
			return (PrintableStringValue)obj;
		}
		throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
	}

	/// <summary>
	/// With explicit tagging, or when the base object is already this type, the base object goes
	/// through FromObject. Otherwise the encoded octets from DerOctets2.GetInstance(baseObject) go
	/// to another constructor overload.
	/// </summary>
	public static PrintableStringValue GetInstance(Asn1TaggedObject taggedObject, bool isExplicit)
	{
		PdfObject baseObject = taggedObject.GetBaseObject();
		if (isExplicit || baseObject is PrintableStringValue)
		{
			return FromObject(baseObject);
		}
		return new PrintableStringValue(DerOctets2.GetInstance(baseObject).GetEncoded());
	}

	public override string Text()
	{
		return content;
	}

	public byte[] GetOctets()
	{
		return TextEncodingHelper.AsciiStringToBytes(content);
	}

	internal override void WriteTo(Asn1OutputStream output)
	{
		output.agfu(18, GetOctets());
	}

	protected override bool IsEqualTo(PdfObject obj)
	{
		PrintableStringValue other = obj as PrintableStringValue;
		if (other == null)
		{
			return false;
		}
		return content.Equals(other.content);
	}

	/// <summary>
	/// Accepts only spaces and characters for which char.IsDigit holds, up to U+007F. For example,
	/// "12 34" passes, "1A" fails at 'A', and an empty string passes because the loop never runs.
	/// </summary>
	public static bool IsPrintableString(string str)
	{
		string text = str;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c > '\u007f' || (c != ' ' && !char.IsDigit(c)))
			{
				return false;
			}
		}
		return true;
	}
}
