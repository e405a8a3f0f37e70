/*
 * Holds a string value and converts it to and from bytes as two big-endian bytes per character,
 * used as the content for tag 30 in both encodings and ordering keys. GetInstance and the tagged
 * getters turn objects, raw encodings or tagged sources into instances through the nested
 * OctetStringType, while equality and hashing depend only on the string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class OctetString : mfq
{
	internal sealed class OctetStringType : rxo
	{
		internal static readonly rxo Instance = new OctetStringType();

		private OctetStringType()
			: base(typeof(OctetString), 30)
		{
		}
	}

	private readonly string value;

	internal OctetString(byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245989537));
		}
		int byteCount = bytes.Length;
		// Odd lengths are rejected because each character needs a full byte pair.
		if ((byteCount & 1) != 0)
		{
			throw new ArgumentException(StringTable.cgza(1246003923), StringTable.cgza(1245989534));
		}
		int charCount = byteCount / 2;
		char[] chars = new char[charCount];
		for (int i = 0; i != charCount; i++)
		{
			// The first byte of each pair is the high half: bytes 0x01, 0x02 give character
			// 0x0102.
			chars[i] = (char)((bytes[2 * i] << 8) | (bytes[2 * i + 1] & 0xFF));
		}
		value = new string(chars);
	}

	internal OctetString(char[] chars)
	{
		if (chars == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245989515));
		}
		value = new string(chars);
	}

	public OctetString(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245989504));
		}
		value = text;
	}

	public static OctetString GetInstance(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is OctetString result)
		{
			return result;
		}
		if (obj is fca encodable)
		{
			// An fca that is also an Asn1Object, or whose yvv() is not an OctetString, falls
			// through to the final throw.
			if (!(obj is Asn1Object))
			{
				if (encodable.yvv() is OctetString converted)
				{
					return converted;
				}
			}
		}
		else if (obj is byte[] bytes)
		{
			try
			{
				// Raw bytes are parsed as a complete encoding; an IOException during parsing is
				// rethrown as ArgumentException carrying its message.
				return (OctetString)OctetStringType.Instance.dvgx(bytes);
			}
			catch (IOException ex)
			{
				throw new ArgumentException(StringTable.cgza(1245989501) + ex.Message);
			}
		}
		throw new ArgumentException(StringTable.cgza(1246005819) + TypeNamer.bsgm(obj));
	}

	public static OctetString GetTagged(Source2 source, bool explicitly)
	{
		return (OctetString)OctetStringType.Instance.dvgx(source, explicitly);
	}

	public static OctetString GetOptional(Asn1Encodable element)
	{
		if (element == null)
		{
			// Unlike GetInstance, a null element throws here, and an element of another type
			// yields null instead of throwing.
			throw new ArgumentNullException(StringTable.cgza(1245989442));
		}
		if (element is OctetString result)
		{
			return result;
		}
		return null;
	}

	public static OctetString GetTaggedImplicit(Source2 source, bool explicitly)
	{
		return (OctetString)OctetStringType.Instance.dvgy(source, explicitly);
	}

	public override string GetString()
	{
		return value;
	}

	protected override bool zfe(Asn1Object other)
	{
		if (other is OctetString otherString)
		{
			// string.Equals compares ordinally, so two values are equal only when every character
			// matches.
			return value.Equals(otherString.value);
		}
		return false;
	}

	protected override int zfe()
	{
		return value.GetHashCode();
	}

	internal override ByteIterator ywo(int encoding)
	{
		return new SingleSegmentIterator(0, 30, GetOctets());
	}

	internal override ByteIterator ywo(int encoding, int tagClass, int tagNo)
	{
		return new SingleSegmentIterator(tagClass, tagNo, GetOctets());
	}

	internal sealed override OrderedKey ywo()
	{
		return new ByteSequenceKey(0, 30, GetOctets());
	}

	internal sealed override OrderedKey ywo(int tagClass, int tagNo)
	{
		return new ByteSequenceKey(tagClass, tagNo, GetOctets());
	}

	private byte[] GetOctets()
	{
		// Each character splits into its high byte then its low byte, the inverse of the
		// byte-array constructor, so character 0x0102 becomes 0x01, 0x02.
		char[] chars = value.ToCharArray();
		byte[] bytes = new byte[chars.Length * 2];
		for (int i = 0; i != chars.Length; i++)
		{
			bytes[2 * i] = (byte)(chars[i] >> 8);
			bytes[2 * i + 1] = (byte)chars[i];
		}
		return bytes;
	}

	internal static OctetString FromBytes(byte[] bytes)
	{
		return new OctetString(bytes);
	}

	internal static OctetString FromChars(char[] chars)
	{
		return new OctetString(chars);
	}
}
