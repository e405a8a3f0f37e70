/*
 * Manages a multi-level chain of hash-tree segments used to sign messages. Create builds the
 * levels and a total signing limit, Seal and Extend each use up one position while holding a lock
 * on the chain, and Verify checks a proof level by level. Normalize runs before each use; it
 * rejects a used-up chain and passes full levels to RehashFrom. Each level's key is signed by the
 * level above it, and the bottom level signs the message itself.
 */
using System;
using System.Collections.Generic;

internal static class HashChain
{
    public static KeyChain Create(StateSequence states)
    {
        int i;

        ChainEntry entry;
        long limit;
        HashTreeSegment[] segments = new HashTreeSegment[states.Count()];
        byte[] empty;
        EncryptedBlock[] signatures = new EncryptedBlock[states.Count() - 1];
        // The seed length comes from the first level's parameters; the seed and the 16-byte salt
        // go only to the top segment.
        byte[] seed = RandomSource.Generate(states.GetRandom(), states.ItemAt(0).GetParameters().GetSeedLength());
        byte[] salt = RandomSource.Generate(states.GetRandom(), 16);
        empty = new byte[0];
        limit = 1L;
        for (i = 0; i < segments.Length; ++i)
        {
            entry = states.ItemAt(i);
            // Only the top segment gets index 0, the salt and the seed; lower segments get -1,
            // empty arrays and a true flag.
            if (i == 0)
            {
                segments[i] = new HashTreeSegment(entry.GetParameters(), entry.GetDigest(), 0, salt, 1 << entry.GetParameters().GetHeight(), seed, false);
            }
            else
            {
                segments[i] = new HashTreeSegment(entry.GetParameters(), entry.GetDigest(), -1, empty, 1 << entry.GetParameters().GetHeight(), empty, true);
            }
            // limit ends as 2 to the power of the summed heights, e.g. heights 5 and 10 give 1 <<
            // 15 = 32768.
            limit <<= entry.GetParameters().GetHeight();
        }
        // Once the summed heights reach 64 the bit is shifted out and limit becomes 0, e.g.
        // heights 20 and 44; that case is stored as long.MaxValue.
        if (limit == 0L)
        {
            limit = long.MaxValue;
        }
        return new KeyChain(states.Count(), new List<HashTreeSegment>(segments), new List<EncryptedBlock>(signatures), 0L, limit);
    }
    public static void Extend(KeyChain chain)
    {
        // Normalize locks the same chain again; the lock is reentrant, so this thread keeps it
        // across both calls.
        lock (chain)
        {
            Normalize(chain);
            chain.Advance();
            // After the chain-level Advance, the bottom segment's own position moves forward too.
            chain.GetLinks()[chain.GetLevel() - 1].Advance();
        }
    }
    public static void Normalize(KeyChain chain)
    {
        lock (chain)
        {
            if (chain.GetPosition() >= chain.GetLimit())
            {
                throw new System.Exception(StringTable.Get(1246114527) + (chain.IsSplit() ? StringTable.Get(1246114497) : string.Empty) + StringTable.Get(1246114492));
            }
            int level = chain.GetLevel();
            int current = level;
            System.Collections.Generic.IList<HashTreeSegment> links = chain.GetLinks();
            // Walks upward from the bottom level while that level's position equals 1 << height,
            // e.g. with three levels where only the bottom is full, current stops at 2.
            while (links[current - 1].GetPosition() == 1 << links[current - 1].GetParamsCopy().GetHeight())
            {
                // If the top level is full as well, there is no level left to move to and the
                // chain is used up.
                if (0 == --current)
                {
                    throw new System.Exception(StringTable.Get(1246114527) + (chain.IsSplit() ? StringTable.Get(1246114497) : string.Empty) + StringTable.Get(1246114464));
                }
            }
            while (current < level)
            {
                // Each full level's index, from current up to level - 1, goes to RehashFrom; in
                // the three-level example only index 2 does.
                chain.RehashFrom(current++);
            }
        }
    }
    public static ChainProof Seal(KeyChain chain, byte[] message)
    {
        int level = chain.GetLevel();
        KeyPair2[] tags;
        SegmentWriter writer;
        System.Collections.Generic.IList<HashTreeSegment> links;
        System.Collections.Generic.IList<EncryptedBlock> markers;
        HashTreeSegment last;
        // Normalizing, reading the tags and advancing share one lock, so concurrent callers see no
        // state between those steps; the message is written after the lock is released.
        lock (chain)
        {
            Normalize(chain);
            links = chain.GetLinks();
            markers = chain.GetMarkers();
            last = chain.GetLinks()[level - 1];
            int i = 0;
            tags = new KeyPair2[level - 1];
            for (; i < level - 1; i++)
            {
                // Tag i pairs level i's stored marker with level i + 1's public key, which gives
                // level - 1 tags.
                tags[i] = new KeyPair2(markers[i], links[i + 1].GetPublicKey());
            }
            chain.Advance();
        }
        writer = last.GetHandle().WithTags(tags);
        writer.Write(message, 0, message.Length);
        return BuildProof(level, writer);
    }
    public static ChainProof BuildProof(int level, SegmentWriter writer)
    {
        // The depth is level - 1, the number of tags; Verify checks it against the pair size.
        return new ChainProof(level - 1, writer.GetTags(), ChainFactory.Sign(writer));
    }
    public static bool Verify(SerializedPair pair, ChainProof proof, byte[] message)
    {
        int depth = proof.GetDepth();
        // A proof must carry exactly one level fewer than the pair's size.
        if (depth + 1 != pair.Size())
        {
            return false;
        }
        int i;
        int j;
        EncryptedBlock[] signatures = new EncryptedBlock[depth + 1];
        KeyExchangeInfo[] keys = new KeyExchangeInfo[depth];
        for (i = 0; i < depth; i++)
        {
            signatures[i] = proof.GetPairs()[i].GetFirstValue();
            keys[i] = proof.GetPairs()[i].GetSecondValue();
        }
        signatures[depth] = proof.GetSignature();
        KeyExchangeInfo key = pair.Key();
        // Starts from the pair's key. Each signature must verify the hash of the next level's key
        // under the current key, and that next key then becomes the current key.
        for (j = 0; j < depth; j++)
        {
            EncryptedBlock signature = signatures[j];
            byte[] hash = keys[j].ComputeHash();
            if (!ChainFactory.Verify(key, signature, hash))
            {
                return false;
            }
            key = keys[j];
        }
        // The last key in the walk must verify the proof's own signature over the message.
        return ChainFactory.Verify(key, signatures[depth], message);
    }
}
