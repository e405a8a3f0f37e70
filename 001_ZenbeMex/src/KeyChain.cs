/*
 * Keeps one hash-tree segment per level, one encrypted block for each adjacent pair of segments,
 * and a position counter bounded by a limit. UpdateLinks, run by the public constructor and by
 * Split, breaks the position into per-level indices and rebuilds any segment, and the block
 * linking it to its parent, that no longer matches. GetHandle returns the deepest segment's handle
 * tagged with every block and the public key below it, then advances the position. GetPayload and
 * Read share one field order, and Split and CloneCore rebuild chains through it. Most reads and
 * replacements of position, links and markers happen under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class KeyChain : BinaryPayloadBase, IHandleStore
{
    private readonly int depth;
    private readonly bool isSplit;
    /// <summary>
    /// Index 0 carries its own key material; each later entry's key and seed are derived from the
    /// entry before it.
    /// </summary>
    private IList<HashTreeSegment> links;
    /// <summary>
    /// Entry i-1 is built from links[i-1] and the encoded public key of links[i], so it holds one
    /// fewer item than links.
    /// </summary>
    private IList<EncryptedBlock> markers;
    private readonly long limit;
    private long position;
    private SerializedPair credential;

    /// <summary>
    /// Copies both lists into new List instances, so later edits by the caller do not reach the
    /// chain, then aligns the segments with the starting position.
    /// </summary>
    public KeyChain(int depth, IList<HashTreeSegment> links, IList<EncryptedBlock> markers, long position, long limit) : base(true)
    {
        this.depth = depth;
        isSplit = false;
        this.links = new List<HashTreeSegment>(links);
        this.markers = new List<EncryptedBlock>(markers);
        this.position = position;
        this.limit = limit;
        UpdateLinks();
    }

    /// <summary>
    /// Used by Read and Split; keeps the given split flag and, unlike the public constructor, skips
    /// UpdateLinks, so segments stay as supplied.
    /// </summary>
    private KeyChain(int depth, IList<HashTreeSegment> links, IList<EncryptedBlock> markers, long position, long limit, bool isSplit) : base(true)
    {
        this.depth = depth;
        this.isSplit = isSplit;
        this.links = new List<HashTreeSegment>(links);
        this.markers = new List<EncryptedBlock>(markers);
        this.position = position;
        this.limit = limit;
    }

    public static KeyChain FromBytes(byte[] data, byte[] credentialData)
    {
        return FromBytesWithCredential(data, 0, data.Length, SerializedPair.FromObject(credentialData));
    }

    /// <summary>
    /// Returns the same instance for a KeyChain, parses readers, streams and byte arrays, and
    /// throws ArgumentException for anything else, null included.
    /// </summary>
    public static KeyChain FromObject(object source)
    {
        KeyChain chain = source as KeyChain;
        if (chain != null)
        {
            return chain;
        }
        BinaryReader reader = source as BinaryReader;
        if (reader != null)
        {
            return Read(reader);
        }
        Stream stream = source as Stream;
        if (stream != null)
        {
            return FromStream(stream);
        }
        byte[] bytes = source as byte[];
        if (bytes != null)
        {
            return FromBytes(bytes);
        }
        throw new ArgumentException(string.Format(StringTable.GetString(1246114327), source));
    }

    internal static KeyChain Read(BinaryReader reader)
    {
        // GetPayload writes a leading zero; any other value here is rejected.
        if (BinaryReaderHelpers.ReadInt32LittleEndian(reader) != 0)
        {
            throw new Exception(StringTable.GetString(1246114296));
        }
        // The count becomes depth; it is followed by position, limit and split flag, then count
        // segments and count minus one blocks.
        int count = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
        List<HashTreeSegment> readLinks;
        List<EncryptedBlock> readMarkers;
        long readPosition = BinaryReaderHelpers.ReadInt64LittleEndian(reader);
        long readLimit = BinaryReaderHelpers.ReadInt64LittleEndian(reader);
        bool readIsSplit = reader.ReadBoolean();
        readLinks = new List<HashTreeSegment>(count);
        for (int i = 0; i < count; i++)
        {
            readLinks.Add(HashTreeSegment.ReadFrom(reader));
        }
        // A count of zero gives a capacity of -1, which List rejects with
        // ArgumentOutOfRangeException, so stored chains need at least one segment.
        readMarkers = new List<EncryptedBlock>(count - 1);
        for (int i = 1; i < count; i++)
        {
            readMarkers.Add(EncryptedBlock.ReadFrom(reader));
        }
        return new KeyChain(count, readLinks, readMarkers, readPosition, readLimit, readIsSplit);
    }

    /// <summary>
    /// The credential is attached after parsing; GetPayload never writes it.
    /// </summary>
    internal static KeyChain FromBytesWithCredential(byte[] data, int offset, int length, SerializedPair credential)
    {
        KeyChain chain = FromBytes(data, offset, length);
        chain.credential = credential;
        return chain;
    }

    public int GetDepth()
    {
        return depth;
    }

    public int GetLevel()
    {
        return depth;
    }

    public long GetPosition()
    {
        lock (this)
        {
            return position;
        }
    }

    public ChainEntry[] ToKeyPairs()
    {
        lock (this)
        {
            int i;
            int count = links.Count;
            ChainEntry[] entries = new ChainEntry[count];
            for (i = 0; i < count; i++)
            {
                HashTreeSegment link = links[i];
                entries[i] = new ChainEntry(link.GetParamsCopy(), link.GetRootCopy());
            }
            return entries;
        }
    }

    internal void Advance()
    {
        lock (this)
        {
            position++;
        }
    }

    private static KeyChain Copy(KeyChain chain)
    {
        return FromBytes(chain.GetPayload());
    }

    /// <summary>
    /// Stores copies, so UpdateLinks can pass the very lists it just edited in place.
    /// </summary>
    protected void SetLinks(IList<HashTreeSegment> newLinks, IList<EncryptedBlock> newMarkers)
    {
        lock (this)
        {
            links = new List<HashTreeSegment>(newLinks);
            markers = new List<EncryptedBlock>(newMarkers);
        }
    }

    public bool IsSplit()
    {
        return isSplit;
    }

    public long GetLimit()
    {
        return limit;
    }

    public long GetLength()
    {
        return GetLimit() - GetPosition();
    }

    internal HashTreeSegment FirstLink()
    {
        return links[0];
    }

    /// <summary>
    /// Hands out the next count indices as a new split chain and moves this chain past them. For
    /// example position 10, limit 100 and count 5 give a chain over 10 to 15 and leave this one at
    /// 15; count 0 moves nothing. The new chain is passed through Copy, so it is rebuilt from
    /// serialized bytes.
    /// </summary>
    public KeyChain Split(int count)
    {
        lock (this)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(1246161229), StringTable.GetString(1246114262));
            }
            if (count > limit - position)
            {
                throw new ArgumentException(StringTable.GetString(1246114245), StringTable.GetString(1246114198));
            }
            long start = position;
            long end = position + count;
            position = end;
            List<HashTreeSegment> splitLinks = new List<HashTreeSegment>(GetLinks());
            List<EncryptedBlock> splitMarkers = new List<EncryptedBlock>(GetMarkers());
            KeyChain split = Copy(new KeyChain(depth, splitLinks, splitMarkers, start, end, true));
            // Realigns this chain with its new position; the split chain keeps segments for its
            // start unchanged, since the private constructor skips this step.
            UpdateLinks();
            return split;
        }
    }

    /// <summary>
    /// Returns the internal list itself, so the lock covers only reading the field.
    /// </summary>
    public IList<HashTreeSegment> GetLinks()
    {
        lock (this)
        {
            return links;
        }
    }

    internal IList<EncryptedBlock> GetMarkers()
    {
        lock (this)
        {
            return markers;
        }
    }

    /// <summary>
    /// Takes GetSlot() bits of the position per level, from the deepest upward. For example, with
    /// the top level at 4 bits, the deepest at 3 and position 45 (binary 101101), the deepest gets
    /// 45 &amp; 7 = 5 and the top gets (45 &gt;&gt; 3) &amp; 15 = 5. Out-of-step segments are
    /// recreated, and the lists are stored again only if something changed.
    /// </summary>
    private void UpdateLinks()
    {
        int i;
        long[] indices;
        IList<HashTreeSegment> current = GetLinks();
        indices = new long[current.Count];
        long remaining = GetPosition();
        for (int j = current.Count - 1; j >= 0; j--)
        {
            RecordKind5 kind = current[j].GetParamsCopy();
            int mask = (1 << kind.GetSlot()) - 1;
            indices[j] = remaining & mask;
            remaining >>= kind.GetSlot();
        }
        bool changed = false;
        HashTreeSegment first = FirstLink();
        // The top segment is expected to report its index plus one; otherwise it is recreated at
        // that index with its own key and seed.
        if (links[0].GetPosition() - 1 != indices[0])
        {
            links[0] = ChainFactory.Create(first.GetParamsCopy(), first.GetRootCopy(), (int)indices[0], first.GetKeyBytes(), first.GetSeedBytes());
            changed = true;
        }
        for (i = 1; i < indices.Length; i++)
        {
            HashTreeSegment parentLink = links[i - 1];
            int digestSize = parentLink.GetRootCopy().GetDigestSize();
            byte[] key;
            byte[] seed;
            byte[] derived;
            key = new byte[16];
            seed = new byte[digestSize];
            // Derives the child's material from the parent's key, seed and root digest at the
            // parent's index with chunk index -2: the first chunk fills the seed, and the first 16
            // bytes of the second become the key.
            ChunkWriter3 writer = new ChunkWriter3(parentLink.GetKeyBytes(), parentLink.GetSeedBytes(), ByteWriter2.GetWriterStream(parentLink.GetRootCopy()));
            writer.SetTotalLength((int)indices[i - 1]);
            writer.SetChunkIndex(-2);
            writer.WriteChunk(true, seed, 0);
            derived = new byte[digestSize];
            writer.WriteChunk(false, derived, 0);
            Array.Copy(derived, 0, key, 0, key.Length);
            // Segments above the deepest are expected to report their index plus one, the deepest
            // its index exactly.
            bool atExpectedPosition = i < indices.Length - 1 ? indices[i] == links[i].GetPosition() - 1 : indices[i] == links[i].GetPosition();
            // New key material also requires rebuilding the block above from the parent and the
            // new public key; matching material at the wrong index needs only the segment
            // recreated.
            if (!(ByteUtil.AreEqual(key, links[i].GetKeyBytes()) && ByteUtil.AreEqual(seed, links[i].GetSeedBytes())))
            {
                links[i] = ChainFactory.Create(current[i].GetParamsCopy(), current[i].GetRootCopy(), (int)indices[i], key, seed);
                markers[i - 1] = ChainFactory.Create(links[i - 1], links[i].GetPublicKey().GetEncoded());
                changed = true;
            }
            else if (!atExpectedPosition)
            {
                links[i] = ChainFactory.Create(current[i].GetParamsCopy(), current[i].GetRootCopy(), (int)indices[i], key, seed);
                changed = true;
            }
        }
        if (changed)
        {
            SetLinks(links, markers);
        }
    }

    public SerializedPair ToCredential()
    {
        lock (this)
        {
            return new SerializedPair(depth, FirstLink().GetPublicKey());
        }
    }

    /// <summary>
    /// Replaces the segment at index with one at index 0, whose key and seed are derived as in
    /// UpdateLinks but from the parent's current node, and rebuilds the block above it; index must
    /// be at least 1 and below the segment count.
    /// </summary>
    internal void RehashFrom(int index)
    {
        CipherSuite suite = links[index - 1].OpenCurrentNode();
        List<HashTreeSegment> newLinks;
        byte[] key;
        int digestSize = suite.GetDigest().GetDigestSize();
        ChunkWriter3 writer = suite.CreateWriter();
        writer.SetChunkIndex(-2);
        byte[] seed = new byte[digestSize];
        writer.WriteChunk(true, seed, 0);
        byte[] derived = new byte[digestSize];
        writer.WriteChunk(false, derived, 0);
        key = new byte[16];
        Array.Copy(derived, 0, key, 0, key.Length);
        newLinks = new List<HashTreeSegment>(links);
        HashTreeSegment link = links[index];
        newLinks[index] = ChainFactory.Create(link.GetParamsCopy(), link.GetRootCopy(), 0, key, seed);
        List<EncryptedBlock> newMarkers = new List<EncryptedBlock>(markers);
        newMarkers[index - 1] = ChainFactory.Create(newLinks[index - 1], newLinks[index].GetPublicKey().GetEncoded());
        links = new List<HashTreeSegment>(newLinks);
        markers = new List<EncryptedBlock>(newMarkers);
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
        {
            return true;
        }
        KeyChain other = obj as KeyChain;
        return other != null && depth == other.depth && isSplit == other.isSplit && limit == other.limit && position == other.position && ListsEqual(links, other.links) && ListsEqual(markers, other.markers);
    }

    /// <summary>
    /// The order must match Read: zero, depth, position, limit, split flag, every segment, then
    /// every block.
    /// </summary>
    public override byte[] GetPayload()
    {
        lock (this)
        {
            ByteBuilder builder = ByteBuilder.Create().Append(0).Append(depth).Append(position).Append(limit).Append(isSplit);
            foreach (HashTreeSegment link in links)
            {
                builder.Append((IPayloadProvider)link);
            }
            foreach (EncryptedBlock marker in markers)
            {
                builder.Append((IPayloadProvider)marker);
            }
            return builder.ToArray();
        }
    }

    public override int GetHashCode()
    {
        int hash = depth;
        hash = 31 * hash + isSplit.GetHashCode();
        hash = 31 * hash + ListHash(links);
        hash = 31 * hash + ListHash(markers);
        hash = 31 * hash + limit.GetHashCode();
        hash = 31 * hash + position.GetHashCode();
        return hash;
    }

    protected object CloneCore()
    {
        return Copy(this);
    }

    /// <summary>
    /// Starts at 1 and counts null items as 0, so both order and nulls affect the result.
    /// </summary>
    private static int ListHash<T>(IList<T> list)
    {
        int hash = 1;
        foreach (T item in list)
        {
            hash = 31 * hash + (item == null ? 0 : item.GetHashCode());
        }
        return hash;
    }

    /// <summary>
    /// Under the lock, normalizes the chain, pairs block i with the public key of segment i+1,
    /// captures the deepest segment and advances the position, so the next call uses the next
    /// index. The handle is built after the lock is released.
    /// </summary>
    public SegmentWriter GetHandle()
    {
        int i;
        int level = GetLevel();
        KeyPair2[] tags;
        IList<HashTreeSegment> currentLinks;
        IList<EncryptedBlock> currentMarkers;
        HashTreeSegment last;
        lock (this)
        {
            HashChain.Normalize(this);
            currentLinks = GetLinks();
            currentMarkers = GetMarkers();
            last = GetLinks()[level - 1];
            i = 0;
            tags = new KeyPair2[level - 1];
            while (i < level - 1)
            {
                tags[i] = new KeyPair2(currentMarkers[i], currentLinks[i + 1].GetPublicKey());
                i++;
            }
            Advance();
        }
        return last.GetHandle().WithTags(tags);
    }

    /// <summary>
    /// An IOException is rethrown as a general Exception with a prefixed message and the original
    /// as inner exception.
    /// </summary>
    public byte[] Serialize(SegmentWriter writer)
    {
        try
        {
            return HashChain.BuildProof(GetLevel(), writer).GetPayload();
        }
        catch (IOException exception)
        {
            throw new Exception(StringTable.GetString(1246141939) + exception.Message, exception);
        }
    }

    private static bool ListsEqual<T>(IList<T> first, IList<T> second)
    {
        for (int i = 0; i < first.Count && i < second.Count; i++)
        {
            if (!object.Equals(first[i], second[i]))
            {
                return false;
            }
        }
        return true;
    }
}
