/*
 * Holds one recipient-info value of one of five kinds and turns it back into a typed object or a
 * version on demand. KeyTrans values and objects given to the PdfObject constructor are stored as
 * they are. The other four kinds are stored inside a ByteValueEntry numbered 1 to 4. ToPrimitive
 * and ToAsn1Encodable read a tagged inner object's Size() and parse it as the kind with that
 * number.
 */
using System;

internal sealed class Asn1Wrapper
    : AsnEncodable, IAsn1Choice
{
    internal AsnEncodable inner;
    
    public Asn1Wrapper(KeyTransRecipientInfo info)
    {
        this.inner = info;
    }

	/// <summary>
	/// The numbers 1 to 4 given here match the cases in ToPrimitive and ToAsn1Encodable, so a
	/// change to one side must be made on the other too.
	/// </summary>
	public Asn1Wrapper(KeyAgreeRecipientInfo info)
	{
		inner = new ByteValueEntry(false, 1, info);
	}
	
	public Asn1Wrapper(KekRecipientInfo info)
	{
		inner = new ByteValueEntry(false, 2, info);
	}
	
	public Asn1Wrapper(PasswordRecipientInfo info)
	{
		inner = new ByteValueEntry(false, 3, info);
	}
	
	public Asn1Wrapper(OtherRecipientInfo info)
	{
		inner = new ByteValueEntry(false, 4, info);
	}
	
	public Asn1Wrapper(PdfObject info)
	{
		inner = info;
	}
	
	public static Asn1Wrapper Create(object obj)
	{
		// Null comes back as null, and an existing wrapper is returned as it is rather than
		// wrapped again.
		if (obj == null || obj is Asn1Wrapper)
		{
			return (Asn1Wrapper) obj;
		}
		
		if (obj is EncodableSequence)
		{
			return new Asn1Wrapper((PdfObject)(EncodableSequence)obj);
		}
		
		if (obj is Asn1TaggedObject)
		{
			return new Asn1Wrapper((PdfObject)(Asn1TaggedObject)obj);
		}
		
		throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name);
	}
	
	public OctetStringWrapper ToPrimitive()
	{
		if (inner is Asn1TaggedObject)
		{
			Asn1TaggedObject tObj = (Asn1TaggedObject)inner;
			
			switch (tObj.Size())
			{
				case 1:
					return KeyAgreeRecipientInfo.FromTagged(tObj, false).GetVersion();
				case 2:
					return GetKekRecipientInfo(tObj).Version();
				case 3:
					return PasswordRecipientInfo.Parse(tObj, false).Version();
				case 4:
					// This kind parses nothing and gives a version built from 0.
					return new OctetStringWrapper(0);
			}
			
			throw new InvalidOperationException("unknown tag");
		}
		
		return KeyTransRecipientInfo.GetInstance(inner).GetVersion();
	}
	
	public bool IsTagged()
	{
		return (inner is Asn1TaggedObject);
	}
	
	public AsnEncodable ToAsn1Encodable()
	{
		if (inner is Asn1TaggedObject)
		{
			Asn1TaggedObject o = (Asn1TaggedObject) inner;
			
			switch (o.Size())
			{
				case 1:
					return KeyAgreeRecipientInfo.FromTagged(o, false);
					
				case 2:
					return GetKekRecipientInfo(o);
					
				case 3:
					return PasswordRecipientInfo.Parse(o, false);
					
				case 4:
					return OtherRecipientInfo.GetInstance(o, false);
			}
			
			throw new InvalidOperationException("unknown tag");
		}

		return KeyTransRecipientInfo.GetInstance(inner);
	}
	
	private KekRecipientInfo GetKekRecipientInfo(Asn1TaggedObject tagged)
	{
		// Only this kind takes its explicit flag from the tagged object itself; the other kinds
		// are parsed with false.
		return KekRecipientInfo.ParseTagged(tagged, tagged.IsExplicit());
	}
	
	public override PdfObject GetContent()
	{
		return inner.GetContent();
	}
}
