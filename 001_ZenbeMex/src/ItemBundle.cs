/*
 * Represents a counted list of key/value entry pairs plus one trailing key, built from parts or
 * read from binary input. Load accepts several source kinds and funnels them into ReadEntries, and
 * GetBytes writes count, pairs and trailer in the same order ReadEntries reads them. Equals and
 * GetHashCode both cover all three fields.
 */
using System;
using System.IO;

internal sealed class ItemBundle : IBytesProvider
{
    private readonly Int32 count;
    private readonly EntryPair[] entries;
    private readonly EncryptedKeyInfo trailer;

    public ItemBundle(Int32 count, EntryPair[] entries, EncryptedKeyInfo trailer)
    {
        this.count = count;
        this.entries = entries;
        this.trailer = trailer;
    }

    public static ItemBundle Load(Object source, Int32 expectedCount)
    {
        // An existing ItemBundle is returned as is; a BinaryReader is read directly and not
        // disposed; a Stream is wrapped with leaveOpen true so the caller's stream stays open; a
        // byte array gets a read-only MemoryStream that the wrapper disposes. Any other source,
        // null included, throws ArgumentException.
        ItemBundle bundle = source as ItemBundle;
        if (bundle != null)
        {
            return bundle;
        }
        BinaryReader reader = source as BinaryReader;
        if (reader != null)
        {
            return ReadEntries(expectedCount, reader);
        }
        Stream stream = source as Stream;
        if (stream != null)
        {
            return ReadEntries(expectedCount, stream, true);
        }
        Byte[] bytes = source as Byte[];
        if (bytes != null)
        {
            return ReadEntries(expectedCount, new MemoryStream(bytes, false), false);
        }
        throw new ArgumentException(string.Format(StringTable2.Lookup(-2077812582), source));
    }

    internal static ItemBundle ReadEntries(Int32 expectedCount, BinaryReader reader)
    {
        Int32 entryCount = EndianReader.ReadInt32Be(reader);
        // The header must be one less than expectedCount: with expectedCount 3 it must read 2,
        // giving two key/value pairs and then one trailer key, three keys in all.
        if (entryCount != expectedCount - 1)
        {
            throw new Exception(StringTable2.Lookup(-2077811924));
        }
        EntryPair[] pairs =
        new EntryPair[entryCount];
        for (Int32 index = 0; index < entryCount; index = index + 1)
        {
            EncryptedKeyInfo key = EncryptedKeyInfo.Read(reader);
            ValueRecord3 value = ValueRecord3.dzhw(reader);
            pairs[index] =
            new EntryPair(key, value);
        }
        // The trailer key follows the last pair and is kept apart from the entries array.
        EncryptedKeyInfo last = EncryptedKeyInfo.Read(reader);
        return
        new ItemBundle(entryCount, pairs, last);
    }

    private static ItemBundle ReadEntries(Int32 expectedCount, Stream stream, Boolean leaveOpen)
    {
        // leaveOpen decides whether disposing the reader in the finally block also closes the
        // stream.
        BinaryReader reader =
        new BinaryReader(stream, System.Text.Encoding.UTF8, leaveOpen);
        try
        {
            return ReadEntries(expectedCount, reader);
        }
        finally
        {
            reader.Dispose();
        }
    }

    public Int32 Count()
    {
        return count;
    }

    public Int32 Size()
    {
        return count;
    }

    public EntryPair[] CloneEntries()
    {
        // Returns a shallow copy, so callers cannot replace slots of the internal array; null
        // entries give null.
        return (EntryPair[])entries?.Clone();
    }

    internal EntryPair[] GetEntriesInternal()
    {
        return entries;
    }

    public EncryptedKeyInfo GetTrailer()
    {
        return trailer;
    }

    public override Boolean Equals(Object obj)
    {
        if (this == obj)
        {
            return
            true;
        }
        ItemBundle other = obj as ItemBundle;
        if (other != null
        && count == other.count
        && ByteArrayHelper.achx((Object[])entries, (Object[])other.entries)
        && Object.Equals(trailer, other.trailer))
        {
            return
            true;
        }
        return
        false;
    }

    public override Int32 GetHashCode()
    {
        Int32 hash = count;
        // Folds count, the entries' hash and the trailer's hash with a multiplier of 31, matching
        // the three fields Equals compares.
        hash = 31 * hash + ByteArrayHelper.achy((Object[])entries);
        hash = 31 * hash + LazyHelper.HashOrZero(trailer);
        return hash;
    }

    public Byte[] GetBytes()
    {
        BinaryBuilder builder = BinaryBuilder.Create();
        builder.WriteInt(count);
        // A null entries array writes no pairs, yet the stored count is still written first.
        if (entries != null)
        {
            foreach (EntryPair pair in entries)
            {
                builder.Write((IBytesProvider)pair);
            }
        }
        builder.Write((IBytesProvider)trailer);
        return builder.ToArray();
    }
}
