/*
 * Holds a byte array as an octet-string value, built either from raw bytes or from the DER
 * encoding of an encodable object. GetInstance returns an existing instance as is, unwraps tagged
 * objects to their base object and rejects anything else. Equality and hashing compare the stored
 * bytes, and ToString writes them as text after a '#'.
 */
using System;
using System.IO;

internal abstract class DerOctets2
	: PdfObject, IStreamSource2, IContentProvider
{
	internal byte[] octets;

    internal DerOctets2(byte[] str)
    {
        if (str == null)
        {
            // Null is rejected up front, so this constructor never stores a null array.
            throw new ArgumentNullException("str");
        }
        this.octets = str;
    }

    internal DerOctets2(AsnEncodable value)
	{
		try
		{
			octets = value.GetBytes("DER");
		}
		catch (IOException e)
		{
			// Encoding failures come out as ArgumentException, with the IOException text folded
			// into the message.
			throw new ArgumentException("Error processing object : " + e.ToString());
		}
	}
    public static DerOctets2 GetInstance(Asn1TaggedObject obj, bool explicitly)
	{
		PdfObject o = obj.GetBaseObject();

		if (explicitly || o is DerOctets2)
		{
			return GetInstance(o);
		}
		else
		{
			// With implicit tagging and a base object that is not already an octet string, the
			// base is wrapped as a sequence and converted.
			return Asn1Converter.ToDerOctets(EncodableSequence.FromObject(o));
		}
	}

	/**
	* return a Der string from the passed in object
	*
	* @exception ArgumentException if the object cannot be converted.
	*/
	public static DerOctets2 GetInstance(object obj)
	{
        if (obj == null || obj is DerOctets2)
        {
			return (DerOctets2)obj;
        }
        else
        {
            if (obj is Asn1TaggedObject)
            {
                return GetInstance(((Asn1TaggedObject)obj).GetBaseObject());
            }
            else
            {
                throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
            }
        }

	}


    public Stream GetRawOctetStream()
    {
        return new MemoryStream(octets, false);
    }

    public IStreamSource2 ToAsn1Object()
	{
		return this;
	}

	/**
	* return the octets making up the octet string.
	*/
	public virtual byte[] GetEncoded()
	{
		return octets;
	}

    protected override int ComputeHashCode()
    {
        return ArrayUtilities.ComputeHash(GetEncoded());
    }

    protected override bool IsEqualTo(PdfObject asn1Object)
    {

        BinaryPartWriter other = asn1Object as BinaryPartWriter;
        if (other == null)
        {
            return false;
        }

        return ArrayUtilities.ByteArraysEqual(this.GetEncoded(), other.GetEncoded());
    }

	public override string ToString()
	{
		return "#" + ByteCodecHelper.EncodeToText(octets);
	}
}
