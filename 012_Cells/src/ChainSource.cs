/*
 * Holds an ordered list of CertificateData entries that can be read from and written to any of the
 * three formats named in SupportedFormats. Both constructors pass their entries through
 * OrderChain, which arranges them so that each entry's issuer matches the previous entry's owner,
 * or keeps the given order when no single chain exists. SerializeAs picks a writer by
 * case-insensitive format name, and GetDefaultBytes uses the first listed format. Equals and
 * GetHashCode compare entries in order.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ChainSource
{
    /// <summary>
    /// The three format names in insertion order; GetDefaultBytes serializes with the first string
    /// found here.
    /// </summary>
    internal static readonly System.Collections.IList SupportedFormats;

    private readonly System.Collections.IList entries;

    static ChainSource()
    {
        System.Collections.IList formats = StreamUtil.CreateArrayList();
        formats.Add(StringPool.Lookup(-188363625));
        formats.Add(StringPool.Lookup(-188362907));
        formats.Add(StringPool.Lookup(-188373568));
        SupportedFormats = ReaderHelper.agjc(formats);
    }

    public ChainSource(System.Collections.ICollection icoll)
    {
        entries = OrderChain(StreamUtil.CopyToList(icoll));
    }

    /// <summary>
    /// The format name is upper-cased with ToUpperInvariant before matching. Unknown names and
    /// IOExceptions both surface as LoadException, the latter carrying the exception text.
    /// </summary>
    public ChainSource(System.IO.Stream instream, string str)
    {
        System.Collections.IList list = null;
        string tempstr = StreamUtil.ToUpperInvariant(str);
        try
        {
            if (tempstr.Equals(StreamUtil.ToUpperInvariant(StringPool.Lookup(-188363625))))
            {
                BinaryRecordReader reader = new BinaryRecordReader(instream);
                Asn1Object obj = reader.bate();
                // The first format must decode to an ElementSet; any other object is rejected.
                if (!(obj is ElementSet))
                {
                    throw new LoadException(StringPool.Lookup(-188362897));
                }

                list = StreamUtil.CreateArrayList();
                foreach (SerializableBase item in (ElementSet)obj)
                {
                    System.IO.Stream ms = new System.IO.MemoryStream(item.SerializeAs(StringPool.Lookup(-188219456)), false);
                    // Insert(0) reverses the read order, so the last element becomes the first
                    // entry. SerializeAs reverses it again when writing this format.
                    list.Insert(0, new AsnSequenceReader().ReadFromStream(ms));
                }
            }
            else if (tempstr.Equals(StringPool.Lookup(-188373568))
                    || tempstr.Equals(StringPool.Lookup(-188362907)))
            {
                list = StreamUtil.CopyToList(new AsnSequenceReader().ReadAllFromStream(instream));
            }
            else
            {
                throw new LoadException(StringPool.Lookup(-188362985) + str);
            }
        }
        catch (System.IO.IOException e)
        {
            throw new LoadException(StringPool.Lookup(-188362774) + e.ToString());
        }
        this.entries = OrderChain(list);
    }

    /// <summary>
    /// Returns the entries in chain order when one exists, else a copy in the given order; the
    /// passed list loses entries while it is reordered. Example: in [C, A, B], A's issuer is no
    /// entry's owner, B's issuer is A's owner and C's issuer is B's owner. The order check fails, A
    /// is moved first, then B and C are appended, giving [A, B, C].
    /// </summary>
    private static System.Collections.IList OrderChain(System.Collections.IList list)
    {
        // Zero or one entry is returned as it is.
        if (list.Count < 2)
        {
            return list;
        }
        AlternateKey owner = ((CertificateData)list[0]).GetOwner();
        bool isOrdered = true;
        // The list already counts as ordered when every entry's issuer matches the owner of the
        // entry before it.
        for (int i = 1; i != list.Count; i++)
        {
            CertificateData item = (CertificateData)list[i];
            if (owner.noh(item.GetIssuer(), true))
            {
                owner = ((CertificateData)list[i]).GetOwner();
                continue;
            }
            isOrdered = false;
            break;
        }
        if (isOrdered)
            return list;
        // list2 keeps the original order for the fallback returns below.
        System.Collections.IList reqList = StreamUtil.CreateListWithCapacity(list.Count);
        System.Collections.IList list2 = StreamUtil.CopyToList((System.Collections.ICollection)list);
        for (int i = 0; i < list.Count; i++)
        {
            CertificateData cert = (CertificateData)list[i];
            bool hasIssuer = false;
            AlternateKey issuer = cert.GetIssuer();
            foreach (object oj in list)
            {
                if (((CertificateData)oj).GetOwner().noh(issuer, true))
                {
                    hasIssuer = true;
                    break;
                }
            }
            // An entry whose issuer is no entry's owner starts a chain and is moved to reqList.
            if (!hasIssuer)
            {
                reqList.Add(cert);
                list.RemoveAt(i);
            }
        }
        // More than one starting entry means there is no single chain, so the original order is
        // kept.
        if (reqList.Count > 1)
        {
            return list2;
        }
        // reqList grows inside this loop, so each appended entry is searched in turn for the entry
        // it issued, extending the chain one link per pass.
        for (int index = 0; index != reqList.Count; index++)
        {
            owner = ((CertificateData)reqList[index]).GetOwner();
            for (int i = 0; i < list.Count; i++)
            {
                CertificateData cert = (CertificateData)list[i];
                if (owner.noh(cert.GetIssuer(), true))
                {
                    reqList.Add(cert);
                    list.RemoveAt(i);
                    break;
                }
            }
        }
        // Entries left unlinked mean the chain is broken, so the original order is kept.
        if (list.Count > 0)
        {
            return list2;
        }
        return reqList;
    }

    public System.Collections.IEnumerable EnumerateFormats()
    {
        return new EnumerableWrapper2(SupportedFormats);
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
            return true;

        ChainSource other = obj as ChainSource;
        if (other == null)
            return false;

        System.Collections.IList list = CopyEntries();
        System.Collections.IList obj_list = other.CopyEntries();

        if (list.Count != obj_list.Count)
            return false;

        System.Collections.IEnumerator iter = list.GetEnumerator();
        System.Collections.IEnumerator iter2 = obj_list.GetEnumerator();
        while (iter.MoveNext())
        {
            // The counts are equal at this point, so advancing iter2 in step with iter never runs
            // past its end.
            iter2.MoveNext();
            if (!object.Equals(iter.Current, iter2.Current))
                return false;
        }

        return true;
    }

    /// <summary>
    /// The hash is seeded with the count and folds each entry in with factor 31; for two entries it
    /// is (2 * 31 + h1) * 31 + h2.
    /// </summary>
    public override int GetHashCode()
    {
        int hc = entries.Count;
        foreach (object o in entries)
        {
            hc = unchecked(hc * 31 + (o == null ? 0 : o.GetHashCode()));
        }
        return hc;
    }

    public byte[] GetDefaultBytes()
    {
        Object content_type_object = null;
        byte[] viewerState;

        // Uses the first string in SupportedFormats, and returns null only when no string is
        // found.
        foreach (Object iter in EnumerateFormats())
        {
            if (iter is string)
            {
                content_type_object = iter;
                break;
            }
        }

        if (content_type_object == null)
            return null;
        else
            viewerState = SerializeAs((string)content_type_object);

        return viewerState;
    }

    public byte[] SerializeAs(String str)
    {
        if (StreamUtil.EqualsIgnoreCase(str, StringPool.Lookup(-188363625)))
        {
            ElementCollection collection = new ElementCollection();
            // Entries are written from last to first, undoing the reversal made when this format
            // is read.
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                collection.xgz((SerializableBase)ToAsn1Object((CertificateData)entries[i]));
            }
            return this.GetData(new DerSequence(collection));
        }
        else if (StreamUtil.EqualsIgnoreCase(str, StringPool.Lookup(-188373568)))
        {
            ColorMap rh = new ColorMap(ResourceKeys.ainx, (SerializableBase)null);
            ElementCollection drawing = new ElementCollection();
            for (int j = 0; j != entries.Count; j++)
            {
                drawing.xgz((SerializableBase)ToAsn1Object((CertificateData)entries[j]));
            }
            ShapeStyle2 cr = new ShapeStyle2(new Header(1), new RecordList(), rh, new RecordList(drawing), (AttributeSet2)null, new RecordList());
            return this.GetData(new ColorMap(ResourceKeys.ainy, cr));
        }
        else if (StreamUtil.EqualsIgnoreCase(str, StringPool.Lookup(-188362907)))
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            MessageSender sw = new MessageSender(new System.IO.StreamWriter(ms));
            try
            {
                for (int j = 0; j != entries.Count; j++)
                {
                    sw.Send(entries[j]);
                }
                StreamUtil.CloseWriter(sw.burh());
            }
            catch (System.Exception)
            {
                // Any failure while writing becomes a ReadError without the inner exception.
                throw new ReadError(StringPool.Lookup(-188362844));
            }
            return ms.ToArray();
        }
        else
        {
            throw new ReadError(StringPool.Lookup(-188362985) + str);
        }
    }

    public System.Collections.IList CopyEntries()
    {
        return ReaderHelper.agjc(this.entries);
    }

    /// <summary>
    /// Re-parses the entry's source bytes and wraps any failure in ReadError.
    /// </summary>
    private Asn1Object ToAsn1Object(CertificateData cert)
    {
        Asn1Object ret = null;
        try
        {
            ret = Asn1Object.ageq(cert.GetSourceBytes());
        }
        catch (System.Exception e)
        {
            throw new ReadError(StringPool.Lookup(-188362864), e);
        }
        return ret;
    }

    /// <summary>
    /// Encodes with the same pool-named encoding the constructor uses when reading the first
    /// format; an IOException becomes ReadError.
    /// </summary>
    private byte[] GetData(SerializableBase item)
    {
        byte[] ret = null;
        try
        {
            ret = item.SerializeAs(StringPool.Lookup(-188219456));
        }
        catch (System.IO.IOException ioe)
        {
            throw new ReadError(StringPool.Lookup(-188363195), ioe);
        }
        return ret;
    }
}
