using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sequence of encoded bytes followed by one or two numeric values.
/// </summary>
internal sealed class SequenceBinding : AsnEncodable
{
	private readonly DerOctets2 firstBytes;

	private readonly OctetStringWrapper secondValue;

	private readonly OctetStringWrapper thirdValue;

	/// <summary>
	/// Initializes a new instance from an encoded sequence.
	/// </summary>
	public SequenceBinding(EncodableSequence seq)
	{
		// The encoding holds two or three elements, so any other count is rejected before any cast
		// is tried.
		if (seq.GetCount() < 2 || seq.GetCount() > 3)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}
		// The casts throw InvalidCastException when an element has a different type.
		firstBytes = (DerOctets2)seq[0];
		secondValue = (OctetStringWrapper)seq[1];
		if (seq.GetCount() > 2)
		{
			thirdValue = (OctetStringWrapper)seq[2];
		}
	}

	/// <summary>
	/// Initializes a new instance from bytes and a number.
	/// </summary>
	public SequenceBinding(byte[] first, int second)
	{
		// This constructor never sets thirdValue, so GetThirdValue returns null and GetContent
		// writes only two elements.
		firstBytes = new BinaryPartWriter(first);
		secondValue = new OctetStringWrapper(second);
	}

	/// <summary>
	/// Gets an instance from the specified object.
	/// </summary>
	/// <param name="obj">An instance or an encoded sequence.</param>
	/// <returns>The instance.</returns>
	public static SequenceBinding FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing instance is returned as is, not rebuilt.
		if (obj is SequenceBinding result)
		{
			return result;
		}
		if (obj is EncodableSequence seq)
		{
			return new SequenceBinding(seq);
		}
		// Every other input type is rejected, including sequences wrapped in another object.
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}

	/// <summary>
	/// Gets the encoded bytes of the first element.
	/// </summary>
	/// <returns>The bytes.</returns>
	public byte[] GetFirstBytes()
	{
		SequenceBinding seqObj = this;
		byte[] result = seqObj.firstBytes.GetEncoded();
		return result;
	}

	/// <summary>
	/// Gets the second element as a number.
	/// </summary>
	/// <returns></returns>
	public BigNumber GetSecondValue()
	{
		SequenceBinding seqObj = this;
		BigNumber result = seqObj.secondValue.ToBigInteger();
		return result;
	}

	/// <summary>
	/// Gets the third element as a number, or null when it is absent.
	/// </summary>
	/// <returns></returns>
	public BigNumber GetThirdValue()
	{
		SequenceBinding seqObj = this;
		if (seqObj.thirdValue == null)
		{
			return null;
		}
		SequenceBinding seqObj2 = this;
		BigNumber result = seqObj2.thirdValue.ToBigInteger();
		return result;
	}

	/// <summary>
	/// Creates the encoded sequence of this instance.
	/// </summary>
	/// <returns></returns>
	public override PdfObject GetContent()
	{
		AsnEncodable[] element;
		// Elements keep the order bytes, second value, then third value. The third is appended
		// only when present.
		AsnEncodable[] first = new AsnEncodable[2] { firstBytes, secondValue };
		ItemList argNode = new ItemList(first);
		if (thirdValue != null)
		{
			ItemList list = argNode;
			element = new AsnEncodable[1] { thirdValue };
			list.AddRange(element);
		}
		return new DerSequence(argNode);
	}
}
