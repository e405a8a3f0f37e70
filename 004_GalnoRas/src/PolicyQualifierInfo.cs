/*
 * Holds a signature policy qualifier as an identifier plus qualifier content, built from the two
 * parts or from a two-element encoded sequence, and re-encodes both as a DER sequence.
 */
using System;

/// <summary>
///  SigPolicyQualifierInfo ::= SEQUENCE {
///  sigPolicyQualifierId SigPolicyQualifierId,
///  sigQualifier        ANY DEFINED BY sigPolicyQualifierId }
/// 
///  SigPolicyQualifierId ::= OBJECT IDENTIFIER
/// </summary>
internal sealed class PolicyQualifierInfo : AsnEncodable
{
	private readonly ObjectIdentifier qualifierId;

	private readonly PdfObject qualifier;

	private PolicyQualifierInfo(EncodableSequence seq)
	{
		if (seq == null)
		{
			throw new ArgumentNullException("seq");
		}
		// Exactly two elements are required, and the first must cast to ObjectIdentifier or the
		// cast throws.
		if (seq.GetCount() != 2)
		{
			throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
		}
		qualifierId = (ObjectIdentifier)seq[0].GetContent();
		qualifier = seq[1].GetContent();
	}

	public PolicyQualifierInfo(ObjectIdentifier qualifierId, AsnEncodable qualifier)
	{
		this.qualifierId = qualifierId;
		this.qualifier = qualifier.GetContent();
	}

	public static PolicyQualifierInfo GetInstance(object obj)
	{
		// Null maps to null, an existing instance is returned as is, a sequence is parsed, and any
		// other type throws ArgumentException.
		if ((object)obj != null)
		{
			object info = obj as PolicyQualifierInfo;
			if (info == null)
			{
				object sequence = obj as EncodableSequence;
				if (sequence == null)
				{
					throw new ArgumentException("Unknown object in 'SigPolicyQualifierInfo' factory: " + obj.GetType().Name, "obj");
				}
				return new PolicyQualifierInfo((EncodableSequence)sequence);
			}
			return (PolicyQualifierInfo)info;
		}
		return null;
	}

	public ObjectIdentifier GetIdentifier()
	{
		return qualifierId;
	}

	public PdfObject GetQualifier()
	{
		return qualifier;
	}

	public override PdfObject GetContent()
	{
		// Rebuilt on each call from the two stored fields, in identifier-then-qualifier order.
		return new DerSequence(new AsnEncodable[2] { qualifierId, qualifier });
	}
}
