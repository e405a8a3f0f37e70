/*
 * Holds an ordered list of key entries. The first entry comes from a primary or sub header
 * together with its trust, signatures and identity lists, and each following sub-header entry
 * carries only trust and signatures. WithEntry, WithoutEntry and MergeWithOptions copy the list
 * and return a new sequence rather than change the one passed in. Lookups scan the list in order
 * by key id or fingerprint, and WriteTo encodes the entries in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// An ordered collection of public key entries read from a key stream.
/// </summary>
internal sealed class EntrySequence : ObjectReader
{
    private readonly IList<Blob> entries;

    public EntrySequence(byte[] d)
        : this(new MemoryStream(d, false))
    {
    }

    internal EntrySequence(IList<Blob> d)
    {
        entries = d;
    }

    public EntrySequence(Stream d)
    {
        entries = new List<Blob>();
        PeekableStream input = PeekableStream.Wrap(d);
        // Padding before the first header is skipped. The first header must be a primary or sub
        // header, or an IOException reporting the type number is thrown.
        ByteClass initialType = input.ReadSkippingPadding();

        if (initialType != ByteClass.PrimaryKey && initialType != ByteClass.Subkey)
        {
            throw new IOException(StringTable2.Lookup(-2077966516) + ((int)initialType).ToString(StringTable2.Lookup(-2076896503)));
        }

        SessionContext header = ReadHeaderEntry(input);
        RelationProvider trust = ObjectReader.ReadNode(input);
        IList<ArchiveResult> signatures = ObjectReader.ReadNamedValues(input);

        IList<ElementItem2> ids;
        IList<RelationProvider> idTrusts;
        IList<IList<ArchiveResult>> idSignatures;
        ObjectReader.ReadNodeList(input, out ids, out idTrusts, out idSignatures);

        entries.Add(new Blob(header, trust, signatures, ids, idTrusts, idSignatures));

        // Entries are read while the next header is a sub header, and reading stops at the first
        // header of any other type.
        while (input.ReadHeaderType() == ByteClass.Subkey)
        {
            entries.Add(ReadEntry(input));
        }
    }

    public Blob GetFirstEntry()
    {
        return entries[0];
    }

    /// <summary>
    /// Returns the first entry whose key id matches, or null. FindEntryByHash works the same way on
    /// fingerprints.
    /// </summary>
    public Blob FindEntryById(long d)
    {
        foreach (Blob entry in entries)
        {
            if (d == entry.GetKeyId())
            {
                return entry;
            }
        }

        return null;
    }

    public Blob FindEntryByHash(byte[] d)
    {
        foreach (Blob entry in entries)
        {
            if (entry.HasFingerprint(d))
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary> Encodes collection into byte array </summary>
    /// <returns> Encoded collection </returns>
    public byte[] ToBytes()
    {
        System.IO.MemoryStream bOut = new System.IO.MemoryStream();
        WriteTo(bOut);
        return bOut.ToArray();
    }

    /// <summary> Encodes collection into stream </summary>
    /// <param name="output"> Output stream for collection items </param>
    public void WriteTo(System.IO.Stream output)
    {
        if (output == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077966452));
        }

        foreach (Blob it in entries)
        {
            it.Encode(output);
        }
    }

    /// <summary>
    /// Replaces every entry whose key id matches e. If none matches, e goes to the front when it is
    /// a master key and to the end otherwise. A second master key is rejected with
    /// ArgumentException only when no id matched, because the replacement path skips that check.
    /// </summary>
    public static EntrySequence WithEntry(EntrySequence d, Blob e)
    {
        List<Blob> keys = new List<Blob>(d.entries);
        bool found = false;
        bool masterFound = false;

        for (int i = 0; i != keys.Count; i++)
        {
            Blob key = keys[i];

            if (key.GetKeyId() == e.GetKeyId())
            {
                found = true;
                keys[i] = e;
            }
            if (key.IsMasterKey())
            {
                masterFound = true;
            }
        }

        if (!found)
        {
            if (e.IsMasterKey())
            {
                if (masterFound)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077966407));
                }

                keys.Insert(0, e);
            }
            else
            {
                keys.Add(e);
            }
        }

        return new EntrySequence(keys);
    }

    /// <summary>
    /// Drops every entry with e's key id. It returns null when no entry had that id, so a missing
    /// key can be told apart from a successful removal.
    /// </summary>
    public static EntrySequence WithoutEntry(EntrySequence d, Blob e)
    {
        long keyId = e.GetKeyId();
        List<Blob> keys = new List<Blob>(d.entries.Count);
        bool found = false;

        foreach (Blob key in d.entries)
        {
            if (key.GetKeyId() == keyId)
            {
                found = true;
            }
            else
            {
                keys.Add(key);
            }
        }

        if (!found)
        {
            return null;
        }

        return new EntrySequence(keys);
    }

    /// <summary>
    /// Requires the next packet to be a SessionContext; anything else, including null, throws
    /// IOException naming the packet.
    /// </summary>
    internal static SessionContext ReadHeaderEntry(PeekableStream d)
    {
        DefaultPlaceholder packet = d.ReadNextDecoder();
        SessionContext result = packet as SessionContext;
        if (result == null)
        {
            throw new IOException(StringTable2.Lookup(-2077980779) + packet);
        }

        return result;
    }

    internal static Blob ReadEntry(PeekableStream d)
    {
        SessionContext header = ReadHeaderEntry(d);
        RelationProvider trust = ObjectReader.ReadNode(d);
        IList<ArchiveResult> signatures = ObjectReader.ReadNamedValues(d);
        return new Blob(header, trust, signatures);
    }

    public static EntrySequence Merge(EntrySequence d, EntrySequence e)
    {
        return MergeWithOptions(d, e, false, false);
    }

    /// <summary>
    /// The first entries must share a fingerprint, or ArgumentException is thrown. Entries of d
    /// keep their order, each combined with e's entry of the same id when one exists. Ids found
    /// only in e are appended afterwards in HashSet enumeration order, which need not follow e's
    /// order.
    /// </summary>
    public static EntrySequence MergeWithOptions(EntrySequence d, EntrySequence e, bool preserveTrust, bool relaxed)
    {
        if (!e.GetFirstEntry().HasFingerprint(d.GetFirstEntry().GetFingerprint()))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077966396));
        }

        HashSet<long> pendingIds = new HashSet<long>();
        foreach (Blob key in e.entries)
        {
            pendingIds.Add(key.GetKeyId());
        }

        List<Blob> merged = new List<Blob>();
        foreach (Blob key in d.entries)
        {
            Blob other = e.FindEntryById(key.GetKeyId());
            if (other != null)
            {
                merged.Add(Blob.Combine(key, other, preserveTrust, relaxed));
                pendingIds.Remove(key.GetKeyId());
            }
            else
            {
                merged.Add(key);
            }
        }

        foreach (long id in pendingIds)
        {
            merged.Add(e.FindEntryById(id));
        }

        return new EntrySequence(merged);
    }
}
