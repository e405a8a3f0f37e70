/*
 * Stores a map from 64-bit keys to int values as an eight-level trie packed into one growable byte
 * array, with one level per key byte starting from the lowest byte. Insert and FindValue walk the
 * levels by scanning each node's sorted entries. Allocate and Release hand out node blocks and
 * recycle them through per-size free lists. Lookup and CollectMatches gather every stored key
 * within a bit-difference budget, grouped by distance. SaveToStream writes a header and a preorder
 * node dump; LoadFromStream rebuilds that dump at fresh offsets, and Clone chains the two to copy
 * a trie.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class ByteTrie
{
    /// <summary>
    /// Number of set bits for each byte value; for example, index 0x0C (binary 1100) holds 2.
    /// CollectMatches looks it up with the XOR of two bytes to get their bit difference.
    /// </summary>
    public static readonly int[] PopCountTable;

    /// <summary>
    /// Node blocks: one byte holding the entry count minus one, then 5-byte entries. Each entry is
    /// a key byte plus a little-endian int, which is a child offset on levels 0-6 and the stored
    /// value on level 7. Offsets stay valid when Allocate swaps in a larger copy of the array.
    /// </summary>
    private byte[] data;
    private int rootOffset;
    /// <summary>
    /// Bump pointer marking the end of the used part of data; every block below it is either in use
    /// or on a free list.
    /// </summary>
    private int nextFree;
    private int keyCount;
    /// <summary>
    /// Raised by 8 for every newly added key.
    /// </summary>
    private int totalBits;
    /// <summary>
    /// Rises by one for each entry added to any node, including the single entry of each fresh
    /// chain node, so after Insert calls it equals the total number of entries.
    /// </summary>
    private int nodeCount;

    /// <summary>
    /// Free-list stacks indexed by entry count: freeBlocks[size] holds released block offsets and
    /// freeBlockCounts[size] says how many of them are live.
    /// </summary>
    private int[][] freeBlocks;
    private int[] freeBlockCounts;

    static ByteTrie()
    {
        PopCountTable = new int[256];
        for (int i = 0; i < PopCountTable.Length; i++)
        {
            int n = 0;
            for (int mask = i; mask > 0; mask >>= 1)
            {
                n += (mask & 1);
            }
            PopCountTable[i] = n;
        }
    }

    public ByteTrie()
    {
        // Starts at 5 MiB; Allocate grows it in further 5 MiB steps.
        data = new byte[5 * 1024 * 1024];
        InitFreeLists();
    }

    /// <summary>
    /// Shared scratch space for four-byte little-endian ints, used by every header and leaf value
    /// read or write.
    /// </summary>
    private readonly byte[] buffer = new byte[4];

    public byte[] GetData() { return data; }

    public int GetRootOffset() { return rootOffset; }

    public int GetNextFree() { return nextFree; }

    public int GetKeyCount() { return keyCount; }

    public int GetTotalBits() { return totalBits; }

    public int GetNodeCount() { return nodeCount; }

    public void Walk(IValueSetter2 setter)
    {
        if (keyCount == 0)
        {
            return;
        }

        Walk(0, rootOffset, 0, setter);
    }

    /// <summary>
    /// Depth d supplies bits 8d to 8d+7 of the key, so bytes 0x01 at depth 0 and 0x02 at depth 1
    /// build 0x0201 before deeper bytes are ORed in. At depth 7 the entry's int is the value passed
    /// to the setter.
    /// </summary>
    private void Walk(int depth, int offset, ulong prefix, IValueSetter2 setter)
    {
        int nextDepth = depth + 1;

        int count = data[offset] + 1;
        int entries = offset + 1;
        for (int i = 0; i < count; i++)
        {
            int entry = entries + i * 5;
            int keyByte = data[entry];
            int child = data[entry + 1] | (data[entry + 2] << 8) | (data[entry + 3] << 16) | (data[entry + 4] << 24);
            ulong key = prefix | (((ulong) keyByte) << (8 * depth));
            if (nextDepth < 8)
            {
                Walk(nextDepth, child, key, setter);
            }
            else
            {
                setter.SetValue(key, child);
            }
        }
    }


    public ByteTrie Clone()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            SaveToStream(stream);
            stream.Seek(0, SeekOrigin.Begin);
            return LoadFromStream(stream);
        }
    }

    public void SaveToFile(string file)
    {
        using (Stream stream = System.IO.File.Create(file))
        {
            SaveToStream(stream);
        }
    }

    /// <summary>
    /// Writes four little-endian ints (version 1, key count, totalBits, nodeCount), then the nodes
    /// in preorder. Offsets are not written, so free blocks and gaps are dropped and the loader
    /// lays the nodes out afresh.
    /// </summary>
    public void SaveToStream(Stream stream)
    {
        WriteBuffer(1);                      // version
        stream.Write(buffer, 0, buffer.Length);

        WriteBuffer(keyCount);                     // count
        stream.Write(buffer, 0, buffer.Length);

        WriteBuffer(totalBits);                     // length
        stream.Write(buffer, 0, buffer.Length);

        WriteBuffer(nodeCount);                     // nodes
        stream.Write(buffer, 0, buffer.Length);

        if (keyCount > 0)
        {
            SaveNode(stream, 0, rootOffset);
        }
    }

    /// <summary>
    /// Each node is its count-minus-one byte. Each entry is then its key byte, followed at once by
    /// that child's whole subtree, or by the 4-byte value at the last level.
    /// </summary>
    private void SaveNode(Stream stream, int depth, int offset)
    {
        int nextDepth = depth + 1;

        int count = data[offset] + 1;
        stream.WriteByte((byte) (count - 1));
        int entries = offset + 1;
        for (int i = 0; i < count; i++)
        {
            int entry = entries + i * 5;
            int keyByte = data[entry];
            stream.WriteByte((byte) keyByte);
            int child = data[entry + 1] | (data[entry + 2] << 8) | (data[entry + 3] << 16) | (data[entry + 4] << 24);
            if (nextDepth < 8)
            {
                SaveNode(stream, nextDepth, child);
            }
            else
            {
                WriteBuffer(child);
                stream.Write(buffer, 0, buffer.Length);
            }
        }
    }


    public static ByteTrie LoadFromFile(string file)
    {
        using (Stream stream = System.IO.File.OpenRead(file))
        {
            return LoadFromStream(stream);
        }
    }

    /// <summary>
    /// A fresh trie has nextFree at 0, so the first Allocate puts the root at offset 0, matching
    /// the default rootOffset that is never set here. An empty trie reads only the header.
    /// </summary>
    public static ByteTrie LoadFromStream(Stream stream)
    {
        ByteTrie trie = new ByteTrie();
        trie.ReadIntoBuffer(stream);
        int version = trie.ReadBuffer();
        if (version != 1)
        {
            throw new InvalidOperationException("Invalid format version: " + version);
        }

        trie.ReadIntoBuffer(stream);
        trie.keyCount = trie.ReadBuffer();

        trie.ReadIntoBuffer(stream);
        trie.totalBits = trie.ReadBuffer();

        trie.ReadIntoBuffer(stream);
        trie.nodeCount = trie.ReadBuffer();

        if (trie.keyCount > 0)
        {
            int count = ReadStreamByte(stream) + 1;
            int offset = trie.Allocate(count);
            trie.LoadNode(stream, 0, count, offset);
        }

        return trie;
    }

    /// <summary>
    /// Each child's count byte is read before the child is allocated so its block has the right
    /// size. As a result, blocks are laid out one after another in stream order.
    /// </summary>
    private void LoadNode(Stream stream, int depth, int count, int offset)
    {
        int nextDepth = depth + 1;
        data[offset] = (byte) (count - 1);
        int entries = offset + 1;
        for (int i = 0; i < count; i++)
        {
            int entry = entries + i * 5;
            int keyByte = ReadStreamByte(stream);
            data[entry] = (byte) keyByte;
            if (nextDepth < 8)
            {
                int childCount = ReadStreamByte(stream) + 1;
                int child = Allocate(childCount);
                data[entry + 1] = (byte) child;
                data[entry + 2] = (byte) (child >> 8);
                data[entry + 3] = (byte) (child >> 16);
                data[entry + 4] = (byte) (child >> 24);
                LoadNode(stream, nextDepth, childCount, child);
            }
            else
            {
                ReadIntoBuffer(stream);
                int value = ReadBuffer();
                data[entry + 1] = (byte) value;
                data[entry + 2] = (byte) (value >> 8);
                data[entry + 3] = (byte) (value >> 16);
                data[entry + 4] = (byte) (value >> 24);
            }
        }
    }


    /// <summary>
    /// Returns buckets indexed by bit distance from key, each holding the stored keys at that
    /// distance, up to length. With no executor or a single worker the search runs here. Otherwise
    /// one pooled BucketSet per worker is filled through the executor and merged; the sets are
    /// cleared and returned to the pool only after the merge has read them.
    /// </summary>
    public List<ulong>[] Lookup(ParallelExecutor executor, ObjectPool<BucketSet> pool, ulong key, int length)
    {
        if (keyCount == 0)
        {
            return BucketSet.CreateBuckets(length);
        }

        if (executor == null || executor.GetWorkerCount() == 1)
        {
            List<ulong>[] res = BucketSet.CreateBuckets(length);
            CollectMatches(key, 0, 0, rootOffset, 0, length, res);
            return res;
        }

        BucketSet[] sets = new BucketSet[executor.GetWorkerCount()];
        for (int i = 0; i < sets.Length; i++)
        {
            sets[i] = pool.Rent();
        }

        EntryDecoder decoder = new EntryDecoder(this, key, length, sets);
        executor.Execute(decoder);
        List<ulong>[] merged = BucketSet.MergeBuckets(sets, length);

        for (int i = 0; i < sets.Length; i++)
        {
            BucketSet set = sets[i];
            set.ClearAll();
            pool.Return(set);
        }

        return merged;
    }

    /// <summary>
    /// Depth-first search that skips an entry once its accumulated bit distance would exceed
    /// length. Example: key byte 0x0F against stored byte 0x03 gives XOR 0x0C, a distance of 2;
    /// with 3 already spent and length 4, remaining is 1 and that branch is pruned. Complete keys
    /// go into result[newDistance], so result needs indexes 0 through length.
    /// </summary>
    public void CollectMatches(ulong key, ulong prefix, int depth, int offset, int distance, int length, List<ulong>[] result)
    {
        int nextDepth = depth + 1;
        byte keyByte = (byte)(key >> (8 * depth));
        int count = data[offset] + 1;
        int entries = offset + 1;
        int remaining = length - distance;
        for (int i = 0; i < count; i++)
        {
            int entry = entries + i * 5;

            byte nodeByte = data[entry];
            int d = PopCountTable[keyByte ^ nodeByte];
            if (d > remaining)
            {
                continue;
            }

            ulong newPrefix = prefix | (((ulong) nodeByte) << (8 * depth));
            int newDistance = distance + d;
            if (nextDepth < 8)
            {
                int child = data[(entry + 1)] | (data[(entry + 2)] << 8) | (data[(entry + 3)] << 16)
                          | (data[(entry + 4)] << 24);
                CollectMatches(key, newPrefix, nextDepth, child, newDistance, length, result);
            }
            else
            {
                result[newDistance].Add(newPrefix);
            }
        }
    }

    /// <summary>
    /// Returns the stored value, or -1 when the key is absent or the trie is empty.
    /// </summary>
    public int FindValue(ulong key)
    {
        if (keyCount == 0)
        {
            return -1;
        }

        int offset = rootOffset;
        for (int i = 0; i < 8; i++)
        {
            byte keyByte = (byte) (key >> (8 * i));
            int count = data[offset] + 1;
            offset++;

            int end = offset + count * 5;
            for (; offset < end; offset += 5)
            {
                byte nodeByte = data[offset];
                // Entries are kept in ascending byte order, so once a stored byte exceeds the key
                // byte the key cannot appear later in this node.
                if (keyByte < nodeByte)
                {
                    return -1;
                }

                if (keyByte == nodeByte)
                {
                    break;
                }
            }

            if (offset == end)
            {
                return -1;
            }

            int child = data[offset + 1] | (data[offset + 2] << 8) | (data[offset + 3] << 16) | (data[offset + 4] << 24);
            if (i < 7)
            {
                offset = child;
            }
            else
            {
                return child;
            }
        }

        return -1;
    }


    /// <summary>
    /// Builds a chain of eight one-entry nodes for the first key; nothing has been allocated yet,
    /// so the first node lands at offset 0, where rootOffset already points. Each level's pointer
    /// bytes are patched once the next node exists, and the last pointer slot receives the value.
    /// </summary>
    private void InsertFirst(ulong key, int value)
    {
        int link = -1;
        for (int depth = 0; depth < 8; depth++)
        {
            int node = Allocate(1);
            data[node] = 0;
            int entry = node + 1;
            byte keyByte = (byte) (key >> (8 * depth));
            data[entry] = keyByte;
            int pointer = entry + 1;

            if (depth > 0)
            {
                data[link] = (byte) node;
                data[link + 1] = (byte) (node >> 8);
                data[link + 2] = (byte) (node >> 16);
                data[link + 3] = (byte) (node >> 24);
            }

            link = pointer;
            nodeCount++;
        }

        data[link] = (byte) value;
        data[link + 1] = (byte) (value >> 8);
        data[link + 2] = (byte) (value >> 16);
        data[link + 3] = (byte) (value >> 24);

        keyCount++;
        totalBits += 8;
    }

    /// <summary>
    /// Adds key with value and returns value. If the key is already present, nothing changes and
    /// the existing value is returned instead, so callers can compare the result with what they
    /// passed.
    /// </summary>
    public int Insert(ulong key, int value)
    {
        if (keyCount == 0)
        {
            InsertFirst(key, value);
            return value;
        }

        int offset = rootOffset;
        // link holds the data offset of the 4-byte pointer slot in the parent entry, so a replaced
        // node can be relinked; a plain offset stays valid across array growth.
        int link = -1;
        int depth;
        int entry;
        int pos;
        bool missing = true;
        for (depth = 0; depth < 8; depth++)
        {
            byte keyByte = (byte) (key >> (8 * depth));
            int count = data[offset] + 1;

            entry = offset + 1;
            missing = true;
            int i;
            for (i = 0; i < count; i++)
            {
                byte nodeByte = data[entry];
                if (keyByte < nodeByte)
                {
                    break;
                }

                if (keyByte == nodeByte)
                {
                    missing = false;
                    break;
                }

                entry += 5;
            }

            // The key byte is absent at this level, so the node is copied into a block one entry
            // larger, with the new entry placed at position i to keep byte order.
            if (missing)
            {
                int newCount = count + 1;
                // Allocated before the old block is released, so the new block cannot be the old
                // one while the copy runs.
                int newNode = Allocate(newCount);
                data[newNode] = (byte) (newCount - 1);
                int newEntries = newNode + 1;
                int oldEntries = offset + 1;
                int insertAt = newEntries + i * 5;
                int shift = oldEntries - newEntries;
                for (pos = newEntries; pos < insertAt; pos++)
                {
                    data[pos] = data[shift + pos];
                }

                data[insertAt] = keyByte;
                // The new entry's pointer bytes are not written here; the chain building below or
                // the final value write fills them.
                int newLink = insertAt + 1;

                // Entries after the insertion point land 5 bytes further along. Example: inserting
                // at i = 1 in a 3-entry node, new entry 2 at newEntries+10 reads old entry 1 at
                // oldEntries+5.
                shift -= 5;
                int newEnd = newEntries + newCount * 5;
                for (int m = insertAt + 5; m < newEnd; m++)
                {
                    data[m] = data[shift + m];
                }

                Release(offset, count);
                offset = newNode;

                if (depth == 0)
                {
                    rootOffset = offset;
                }
                else
                {
                    data[link] = (byte) offset;
                    data[link + 1] = (byte) (offset >> 8);
                    data[link + 2] = (byte) (offset >> 16);
                    data[link + 3] = (byte) (offset >> 24);
                }

                link = newLink;
                nodeCount++;
                // Breaking here leaves depth at the level that gained an entry, so the loop below
                // starts one level deeper. If that level was 7, the loop creates nothing and only
                // the value is written.
                break;
            }

            offset = data[entry + 1] | (data[entry + 2] << 8) | (data[entry + 3] << 16) | (data[entry + 4] << 24);

            if (depth < 7)
            {
                link = entry + 1;
            }
            else
            {
                // All eight bytes matched, so the key already exists: its stored value is returned
                // and the counters stay unchanged.
                return offset;
            }
        }

        if (missing)
        {
            for (depth++; depth < 8; depth++)
            {
                int node = Allocate(1);
                data[node] = 0;

                int newEntry = node + 1;
                byte keyByte = (byte) (key >> (8 * depth));
                data[newEntry] = keyByte;
                int pointer = newEntry + 1;

                offset = node;
                data[link] = (byte) offset;
                data[link + 1] = (byte) (offset >> 8);
                data[link + 2] = (byte) (offset >> 16);
                data[link + 3] = (byte) (offset >> 24);

                link = pointer;
                nodeCount++;
            }

            data[link] = (byte) value;
            data[link + 1] = (byte) (value >> 8);
            data[link + 2] = (byte) (value >> 16);
            data[link + 3] = (byte) (value >> 24);
        }

        keyCount++;
        totalBits += 8;

        return value;
    }


    /// <summary>
    /// Structural equality: the header counts must match, then each node's entry count, key bytes
    /// and last-level values are compared in order; the underlying offsets may differ.
    /// </summary>
    public bool IsSameAs(ByteTrie trie)
    {
        if (trie == null || keyCount != trie.keyCount || totalBits != trie.totalBits || nodeCount != trie.nodeCount)
        {
            return false;
        }

        return NodesEqual(0, data, rootOffset, trie.data, trie.rootOffset);
    }

    private static bool NodesEqual(int depth, byte[] first, int firstOffset, byte[] sec, int secOffset)
    {
        int n = first[firstOffset];
        int m = sec[secOffset];
        if (n != m)
        {
            return false;
        }

        int nextDepth = depth + 1;

        for (int i = 0; i <= n; i++)
        {
            int firstEntry = firstOffset + 1 + i * 5;
            byte firstByte = first[firstEntry];

            int secEntry = secOffset + 1 + i * 5;
            byte secByte = sec[secEntry];
            if (firstByte != secByte)
            {
                return false;
            }

            int firstChild = first[firstEntry + 1] | (first[firstEntry + 2] << 8) | (first[firstEntry + 3] << 16) | (first[firstEntry + 4] << 24);
            int secChild = sec[secEntry + 1] | (sec[secEntry + 2] << 8) | (sec[secEntry + 3] << 16) | (sec[secEntry + 4] << 24);

            if (nextDepth < 8)
            {
                if (!NodesEqual(nextDepth, first, firstChild, sec, secChild))
                {
                    return false;
                }
            }
            else if (firstChild != secChild)
            {
                return false;
            }
        }

        return true;
    }

    private void InitFreeLists()
    {
        freeBlocks = new int[257][];
        freeBlockCounts = new int[257];
        for (int i = 0; i < freeBlocks.Length; i++)
        {
            freeBlocks[i] = new int[8];
        }
    }

    /// <summary>
    /// Returns the offset of a block for size entries. It reuses the most recently released block
    /// of that size first; otherwise it takes size*5+1 bytes at nextFree, adding 5 MiB to data when
    /// that would pass its end.
    /// </summary>
    private int Allocate(int size)
    {
        if (size >= freeBlockCounts.Length)
        {
            GrowFreeLists(size);
        }

        int count = freeBlockCounts[size];
        if (count > 0)
        {
            int[] blocks = freeBlocks[size];
            count = count - 1;
            freeBlockCounts[size] = count;
            return blocks[count];
        }

        int blockSize = size * 5 + 1;
        int end = nextFree + blockSize;

        if (end > data.Length)
        {
            byte[] grown = new byte[data.Length + 5 * 1024 * 1024];
            Buffer.BlockCopy(data, 0, grown, 0, data.Length);
            data = grown;
        }

        int offset = nextFree;
        nextFree = end;

        return offset;
    }

    /// <summary>
    /// Pushes the block onto the free stack for its size, doubling that stack when it is full.
    /// </summary>
    private void Release(int offset, int size)
    {
        if (size >= freeBlockCounts.Length)
        {
            GrowFreeLists(size);
        }

        int count = freeBlockCounts[size];
        int newCount = count + 1;
        freeBlockCounts[size] = newCount;

        int[] blocks = freeBlocks[size];
        if (newCount > blocks.Length)
        {
            int[] grown = new int[blocks.Length * 2];
            for (int i = 0; i < blocks.Length; i++)
            {
                grown[i] = blocks[i];
            }

            blocks = grown;
            freeBlocks[size] = grown;
        }

        blocks[count] = offset;
    }

    /// <summary>
    /// Doubles the table length until size fits (for example, 257 grows to 514 for size 300) and
    /// carries over the existing stacks and counts.
    /// </summary>
    private void GrowFreeLists(int size)
    {
        int newLength;
        for (newLength = freeBlocks.Length * 2; size >= newLength; newLength *= 2)
        {
            continue;
        }

        int[][] newBlocks = new int[newLength][];
        for (int i = 0; i < freeBlocks.Length; i++)
        {
            newBlocks[i] = freeBlocks[i];
        }

        for (int i = freeBlocks.Length; i < newBlocks.Length; i++)
        {
            newBlocks[i] = new int[8];
        }

        freeBlocks = newBlocks;

        int[] newCounts = new int[newLength];
        for (int i = 0; i < freeBlockCounts.Length; i++)
        {
            newCounts[i] = freeBlockCounts[i];
        }

        freeBlockCounts = newCounts;
    }


    private void WriteBuffer(int val)
    {
        buffer[0] = (byte) val;
        buffer[1] = (byte) (val >> 8);
        buffer[2] = (byte) (val >> 16);
        buffer[3] = (byte) (val >> 24);
    }

    private int ReadBuffer()
    {
        return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
    }

    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than requested; a zero-byte read before
    /// four bytes have arrived throws EndOfStreamException.
    /// </summary>
    private void ReadIntoBuffer(Stream stream)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }

            read += n;
        }
    }

    private static int ReadStreamByte(Stream stream)
    {
        int b = stream.ReadByte();
        if (b < 0)
        {
            throw new EndOfStreamException();
        }

        return b;
    }
}
