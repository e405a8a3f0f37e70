/*
 * Lets several callers share one scan of a ByteTrie's root entries. Concurrent SetSize calls claim
 * entries through a shared Interlocked counter, and each call fills the BucketSet at its own
 * index.
 */
using System.Threading;

internal sealed class EntryDecoder : ISizeSetter
{
    private readonly ByteTrie trie;
    private readonly ulong key;
    private readonly int maxDistance;
    private readonly BucketSet[] bucketSets;
    /// <summary>
    /// This starts at -1, so the first increment claims entry 0. It is never reset, so once every
    /// entry is claimed, later calls only clear their buckets.
    /// </summary>
    private int nextIndex = -1;

    public EntryDecoder(ByteTrie trie, ulong key, int maxDistance, BucketSet[] bucketSets)
    {
        this.trie = trie;
        this.key = key;
        this.maxDistance = maxDistance;
        this.bucketSets = bucketSets;
    }

    public void SetSize(int index)
    {
        byte[] data = trie.GetData();
        int entryOffset;
        int rootOffset = trie.GetRootOffset();
        BucketSet buckets;
        int current;
        byte label;
        int distance;
        int entryCount = data[rootOffset];
        int firstEntry = rootOffset + 1;
        buckets = bucketSets[index];
        buckets.ClearAll();
        while (true)
        {
            current = Interlocked.Increment(ref nextIndex);
            if (current >= entryCount)
            {
                return;
            }
            // Each root entry is 5 bytes after a count byte: a label, then a little-endian 32-bit
            // child offset. With rootOffset 10, entry 2 starts at 11 + 10 = 21.
            entryOffset = firstEntry + current * 5;
            label = data[entryOffset];
            byte keyByte = (byte)key;
            // Only the key's low byte is compared here. Entries whose table value exceeds
            // maxDistance are skipped without descending.
            distance = ByteTrie.PopCountTable[keyByte ^ label];
            if (distance <= maxDistance)
            {
                int childOffset = data[entryOffset + 1]
                    | data[entryOffset + 2] << 8
                    | data[entryOffset + 3] << 16
                    | data[entryOffset + 4] << 24;
                trie.CollectMatches(key, (ulong)label, 1, childOffset, distance, maxDistance, buckets.GetBuckets());
            }
        }
    }
}
