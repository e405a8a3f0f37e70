/*
 * Wraps a byte array as an ASN.1 value that writes itself with tag 28, compares by content and
 * prints as '#' followed by uppercase hex digits. The constructor stores the given array reference
 * itself, while GetBytes4 returns a clone.
 */
using System;
using System.Text;

internal sealed class OctetString : NamedValue
{
	private static readonly char[] HexDigits = new char[16]
	{
		'0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
		'A', 'B', 'C', 'D', 'E', 'F'
	};

	private readonly byte[] contents;

	public OctetString(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("str");
		}
		contents = data;
	}

	public static OctetString FromObject(object obj)
	{
		// null passes through; any object other than an OctetString is rejected.
		if (obj == null || obj is OctetString)
		{
			return (OctetString)obj;
		}
		throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
	}

	public static OctetString FromTagged(Asn1TaggedObject taggedObject, bool isExplicit)
	{
		PdfObject resultDer = taggedObject.GetBaseObject();
		// With explicit tagging, or when the base object is already an OctetString, it is returned
		// directly; otherwise the base object's encoding becomes the contents.
		if (isExplicit || resultDer is OctetString)
		{
			return FromObject(resultDer);
		}
		return new OctetString(DerOctets2.GetInstance(resultDer).GetEncoded());
	}

	public override string Text()
	{
		StringBuilder stringBuilder = new StringBuilder("#");
		byte[] array = GetDerOrNull();
		for (int i = 0; i != array.Length; i++)
		{
			uint num = array[i];
			// Each byte gives two digits, high nibble first: 60 gives 3 and 12, printed as '3C'.
			stringBuilder.Append(HexDigits[(num >> 4) & 0xF]);
			stringBuilder.Append(HexDigits[array[i] & 0xF]);
		}
		return stringBuilder.ToString();
	}

	public byte[] GetBytes4()
	{
		return (byte[])contents.Clone();
	}

	internal override void WriteTo(Asn1OutputStream stream)
	{
		stream.WriteEncoded(28, contents);
	}

	protected override bool IsEqualTo(PdfObject cayObj)
	{
		if (!(cayObj is OctetString other))
		{
			return false;
		}
		return ArrayUtilities.ByteArraysEqual(contents, other.contents);
	}
}
