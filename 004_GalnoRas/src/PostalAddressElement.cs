/*
 * Represents an ASN.1 structure of up to three optional tagged parts: primary and secondary UTF-8
 * strings under tags 0 and 1, and an address sequence under tag 2. It can be parsed from a
 * sequence of tagged objects, built from parts, or obtained from any object through FromObject.
 * GetContent writes the present parts back as a DER sequence under the same tag numbers. Both
 * constructors reject address sequences with more than 6 entries.
 */
using System;

internal sealed class PostalAddressElement : AsnEncodable
{
    private DerUtf8String primary;

    private DerUtf8String secondary;

    private EncodableSequence address;

    public PostalAddressElement(EncodableSequence sequence)
    {
        // Parts are dispatched on Size(). Any value other than 0, 1 or 2 throws, and a repeated
        // tag overwrites the earlier part.
        foreach (Asn1TaggedObject tagged in sequence)
        {
            switch (tagged.Size())
            {
                default:
                    throw new ArgumentException("illegal tag");
                case 0:
                    primary = DerUtf8String.GetInstance(tagged, true);
                    break;
                case 1:
                    secondary = DerUtf8String.GetInstance(tagged, true);
                    break;
                case 2:
                    {
                        bool explicitly = tagged.IsExplicit();
                        address = EncodableSequence.FromParser(tagged, explicitly);
                        // Exactly 6 entries pass; 7 or more throw.
                        if (address != null && address.GetCount() > 6)
                        {
                            throw new ArgumentException("postal address must contain less than 6 strings");
                        }

                        break;
                    }
            }
        }
    }

    public PostalAddressElement(DerUtf8String primary, DerUtf8String secondary, EncodableSequence address)
    {
        // The count check runs before any field is set. Null arguments leave their parts null.
        if (address != null && address.GetCount() > 6)
        {
            throw new ArgumentException("postal address must contain less than 6 strings");
        }

        if (primary != null)
        {
            this.primary = DerUtf8String.GetInstance((object)primary.GetContent());
        }

        if (secondary != null)
        {
            this.secondary = DerUtf8String.GetInstance((object)secondary.GetContent());
        }

        if (address != null)
        {
            this.address = (EncodableSequence)(object)address.GetContent();
        }
    }

    /// <summary>
    /// Null maps to null, and an existing instance is returned as is. Anything else is turned into
    /// a sequence and parsed, so parse errors surface here.
    /// </summary>
    public static PostalAddressElement FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (!(obj is PostalAddressElement))
        {
            return new PostalAddressElement(EncodableSequence.FromObject(obj));
        }

        return (PostalAddressElement)obj;
    }

    public DerUtf8String GetPrimary()
    {
        return primary;
    }

    public DerUtf8String GetSecondary()
    {
        return secondary;
    }

    public EncodableSequence GetAddress()
    {
        return address;
    }

    /// <summary>
    /// Absent parts are skipped, so an element with no parts encodes as an empty sequence. Present
    /// parts always follow tag order 0, 1, 2.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] array = new AsnEncodable[0];
        ItemList itemList = new ItemList(array);
        if (primary != null)
        {
            ItemList itemList2 = itemList;
            AsnEncodable[] array2 = new AsnEncodable[1];
            array2[0] = new ByteValueEntry(true, 0, (AsnEncodable)primary);
            itemList2.AddRange(array2);
        }

        if (secondary != null)
        {
            ItemList itemList3 = itemList;
            AsnEncodable[] array3 = new AsnEncodable[1];
            array3[0] = new ByteValueEntry(true, 1, (AsnEncodable)secondary);
            itemList3.AddRange(array3);
        }

        if (address != null)
        {
            ItemList itemList4 = itemList;
            AsnEncodable[] array4 = new AsnEncodable[1];
            array4[0] = new ByteValueEntry(true, 2, (AsnEncodable)address);
            itemList4.AddRange(array4);
        }

        return new DerSequence(itemList);
    }
}
