/*
 * Wraps a non-null string as a named item. WriteKey writes it under tag 20 as bytes from
 * Base64Codec.aeeq, and Matches compares keys by ordinal text equality.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class TextKey : NamedItem2
{
	private readonly string text;

	public TextKey(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188341314));
		}
		this.text = text;
	}

	public static TextKey FromObject(object obj)
	{
		// Null passes through as null; any other object that is not a TextKey throws with its type
		// name in the message.
		if (obj == null || obj is TextKey)
		{
			return (TextKey)obj;
		}
		throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj));
	}

	public static TextKey FromCertificate(Source source, bool isExplicit)
	{
		object inner = source.GetInner();
		// Unless the call is explicit or the inner object is already a TextKey, the inner object
		// is read as a BlobValue and its bjvb string becomes a new key.
		if (!(isExplicit || inner is TextKey))
		{
			return new TextKey(BlobValue.FromObject(inner).bjvb());
		}
		return FromObject(inner);
	}

	public override string GetValue()
	{
		return text;
	}

	internal override void WriteKey(TaggedWriter writer)
	{
		writer.WriteTaggedBytes(20, GetBytes());
	}

	public byte[] GetBytes()
	{
		return Base64Codec.aeeq(text);
	}

	protected override bool Matches(Asn1Object other)
	{
		TextKey key = (object)other as TextKey;
		if (key == null)
		{
			return false;
		}
		return text.Equals(key.text);
	}
}
