/*
 * Wraps a decoded sequence and splits its elements, by position, into typed fields that the
 * getters then return. The first element is optional and is detected by its type. All later
 * positions are read relative to a shifting index. Element index+4 is itself a two-element
 * sequence holding the start and end times. Trailing elements are told apart by their Size()
 * value. GetContent hands back the original sequence, not anything rebuilt from the fields.
 */
using System;

#pragma warning disable 3008, 1591, 659
sealed class AnnotationWrapper : AsnEncodable
{
	/// <summary>
	/// The sequence exactly as received; GetContent returns this, so edits to the other fields
	/// never show up in it.
	/// </summary>
	internal EncodableSequence Items;

	internal OctetStringWrapper Head;

	internal OctetStringWrapper Tail;

	internal CssValueTerm Bounds;

	internal IssuerName Border;

	internal Asn1Time StartPoint;

	internal Asn1Time EndPoint;

	internal IssuerName Action;

	internal KeyParameterPair2 Destination;

	internal DerBitString NormalAppearance;

	internal DerBitString DownAppearance;

	internal Asn1Extension ParentField;

	public static AnnotationWrapper Wrap(Asn1TaggedObject obj, bool isExplicit)
	{
		// Reads the sequence out of the tagged object, honouring the explicit/implicit flag, and
		// then goes through the object overload.
		return Wrap(EncodableSequence.FromParser(obj, isExplicit));
	}

	public static AnnotationWrapper Wrap(object obj)
	{
		// An existing wrapper is returned as the same instance rather than re-parsed.
		if (obj is AnnotationWrapper)
		{
			return (AnnotationWrapper)obj;
		}

		if (obj != null)
		{
			return new AnnotationWrapper(EncodableSequence.FromObject(obj));
		}

		throw new ArgumentException("null object in factory", "obj");
	}

	internal AnnotationWrapper(EncodableSequence seq)
	{
		int index = 0;
		Items = seq;
		// When the optional leading element is absent, index becomes -1, so every following
		// seq[index + n] shifts down by one. For example, Tail comes from seq[0] instead of
		// seq[1].
		if (seq[0] is ByteValueEntry)
		{
			Head = OctetStringWrapper.GetInstance((Asn1TaggedObject)seq[0], true);
		}
		else
		{
			index = -1;
			Head = new OctetStringWrapper(0);
		}
		Tail = OctetStringWrapper.FromObject((object)seq[index + 1]);
		Bounds = CssValueTerm.CreateFromObject((object)seq[index + 2]);
		Border = IssuerName.GetInstance((object)seq[index + 3]);
		EncodableSequence keyValSeq = (EncodableSequence)seq[index + 4];
		StartPoint = Asn1Time.FromObject((object)keyValSeq[0]);
		EndPoint = Asn1Time.FromObject((object)keyValSeq[1]);

		Action = IssuerName.GetInstance((object)seq[index + 5]);
		Destination = KeyParameterPair2.FromObject((object)seq[index + 6]);
		// Walks the trailing elements backwards, from last to the one just after Destination. With
		// Head present and 10 elements, i starts at 10-6-1=3 and visits seq[9], seq[8] and seq[7].
		// Sizes other than 1, 2 or 3 are ignored, and absent entries leave their fields null.
		for (int i = seq.GetCount() - (index + 6) - 1; i > 0; i--)
		{
			ByteValueEntry extra = (ByteValueEntry)seq[index + 6 + i];
			switch (extra.Size())
			{
				case 1:
					NormalAppearance = DerBitString.GetInstance(extra, false);
					break;
				case 2:
					DownAppearance = DerBitString.GetInstance(extra, false);
					break;
				case 3:
					ParentField = Asn1Extension.GetInstance(extra);
					break;
			}
		}
	}

	public int GetDepth()
	{
		// Depth is the integer in Head plus one.
		return this.Head.ToBigInteger().IntValue() + 1;
	}

	public OctetStringWrapper GetHead()
	{
		return this.Head;
	}

	public OctetStringWrapper GetTail()
	{
		return this.Tail;
	}

	public CssValueTerm GetBounds()
	{
		return this.Bounds;
	}

	public IssuerName GetBorder()
	{
		return this.Border;
	}

	public Asn1Time GetStartPoint()
	{
		return this.StartPoint;
	}

	public Asn1Time GetEndPoint()
	{
		return this.EndPoint;
	}

	public IssuerName GetAction()
	{
		return this.Action;
	}

	public KeyParameterPair2 GetDestination()
	{
		return this.Destination;
	}

	public DerBitString GetNormalAppearance()
	{
		return this.NormalAppearance;
	}

	public DerBitString GetDownAppearance()
	{
		return this.DownAppearance;
	}

	public Asn1Extension GetParentField()
	{
		return this.ParentField;
	}

	public override PdfObject GetContent()
	{
		return this.Items;
	}
}
#pragma warning restore 3008, 1591, 659
