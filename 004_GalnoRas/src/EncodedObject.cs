using System;
using System.IO;

/// <summary>
/// A tagged ASN.1 object. WriteTo sets class bit 64 (context-specific) and adds bit 32 when the
/// object is constructed.
/// </summary>
internal class EncodedObject : PdfObject
{
    readonly bool isConstructed;
    readonly int tagNumber;
    readonly byte[] contents;

    internal EncodedObject(bool isConstructed, int tagNo, byte[] contentsOctets)
    {
        // The array is stored as given, not copied.
        this.isConstructed = isConstructed;
        this.tagNumber = tagNo;
        this.contents = contentsOctets;
    }

    public EncodedObject(bool isConstructed, int tagNo, AsnEncodable encObj)
    {
        byte[]  contentsOctets = encObj.GetDerOrNull();

        this.isConstructed = isConstructed;
        this.tagNumber = tagNo;

        // When constructed, the inner object's full encoding is kept, including its header.
        // Otherwise the inner tag and length are stripped and only the content octets remain.
        if (isConstructed)
        {
            this.contents = contentsOctets;
        }
        else
        {
            /*
            * A note on the implementation:
            * <p>
            * As Der requires the constructed, definite-length model to
            * be used for structured types, this varies slightly from the
            * ASN.1 descriptions given. Rather than just outputing Tagged
            * Object, followed by the object we are tagging followed by an
            * end of sequence we simply output it as a tagged sequence. This
            * produces the same effect as ASN.1 but obviates the need for end
            * of sequence octets.
            * </p>
            */
            int lenTag = GetHeaderLength(contentsOctets);
            byte[] dummy = new byte[contentsOctets.Length - lenTag];
            Array.Copy(contentsOctets, lenTag, dummy, 0, dummy.Length);
            this.contents = dummy;
        }
    }

    /*
     * @param tagNo the tag number for this object.
     * @param obj the object to be tagged.
     */
    public EncodedObject(int tagNo, ItemList obj)
    {
        this.tagNumber = tagNo;
        this.isConstructed = true;

        MemoryStream bOut = new MemoryStream();

        // Each element's full encoding is appended in order. An IOException from any element is
        // rethrown as InvalidOperationException.
        for (int i = 0; i != obj.Length(); i++)
        {
            try
            {
                byte[] bcd = obj[i].GetBytes();

                bOut.Write(bcd, 0, bcd.Length);
            }
            catch (IOException e)
            {
                throw new InvalidOperationException("malformed object", e);
            }
        }

        this.contents = bOut.ToArray();
    }

    private int GetHeaderLength(byte[] contentsOctets)
    {
        int i;
        // Assumes a one-octet tag at index 0. The octet at index 1 is a short length, or in long
        // form gives the number of length octets that follow. For example, 04 03 ... gives 2.
        i = 2;
        if ((contentsOctets[1] & 0x80) != 0)
        {
            i += contentsOctets[1] & 0x7f;
        }

        return i;
    }

    public bool IsConstructed() 
    { 
        return isConstructed; 
    }

    public byte[] GetContents() 
    { 
        return contents; 
    }

    public int GetTagNumber() 
    { 
        return tagNumber; 
    }

    public PdfObject ToAsn1Object() 
    {
        return PdfObject.ReadFromBytes(GetContents()); 
    }

    public PdfObject GetTagged(int tagNo)
    {
        // Numbers 31 and above need the multi-octet tag form, but ReplaceTagNumber writes only a
        // single tag octet.
        if (tagNo >= 31)
        {
            throw new IOException("unsupported tag number");
        }

        byte[] der = GetBytes();
        byte[] users = ReplaceTagNumber(tagNo, der);

        // The new first octet carries only the tag number, so the constructed bit (32) is copied
        // over from the original encoding.
        if ((der[0] & 32) != 0)
        {
            users[0] |= 32;
        }

        return PdfObject.ReadFromBytes(users);
    }

    internal override void WriteTo(Asn1OutputStream aout)
    {
        int flags = 64;

        if (isConstructed)
        {
            flags |= 32;
        }

        aout.WriteEncoded(flags, tagNumber, contents);
    }

    protected override bool IsEqualTo(PdfObject armObj)
    {
        EncodedObject other = armObj as EncodedObject;

        if (other == null)
            return false;

        // Equality compares the same three fields that ComputeHashCode combines.
        return isConstructed == other.isConstructed
            && tagNumber == other.tagNumber
            && ArrayUtilities.ByteArraysEqual(contents, other.contents);
    }

    protected override int ComputeHashCode()
    {
        return isConstructed.GetHashCode() ^ tagNumber.GetHashCode() ^ ArrayUtilities.ComputeHash(contents);
    }

    private byte[] ReplaceTagNumber(int tagNo, byte[] der)
    {
        // These are the low five bits of the first octet. The value 0x1f means the number
        // continues in base-128 octets that follow.
        int tagClass = der[0] & 0x1f;
        int index = 1;

        //
        // with tagged object tag number is bottom 5 bits
        //
        if (tagClass == 0x1f)
        {
            tagClass = 0;
            // index moves past every tag octet, so the copy below starts at the length.
            int b = der[index++] & 0xff;

            // X.690-0207 8.1.2.4.2
			// "c) bits 7 to 1 of the first subsequent octet shall not all be zero."
			if ((b & 0x7F) == 0) // Note: -1 will pass
			{
				throw new InvalidOperationException("corrupted stream - invalid high tag number found");
			}

			while (b >= 0 && (b & 0x80) != 0)
			{
                tagClass |= (b & 0x7F);
                tagClass <<= 7;
                b = der[index++] & 0xff;
			}

			tagClass |= (b & 0x7F);
        }

        // One octet for the new tag plus everything after the old tag. A 5-octet encoding with a
        // 3-octet tag becomes 3 octets.
        byte[] dum = new byte[der.Length - index + 1];
        Array.Copy(der, index, dum, 1 ,dum.Length - 1);
        dum[0] = (byte)tagNo;

        return dum;
    }
}
