/*
 * Holds a size and a key exchange value, and uses them to decode and check a chain of keyed
 * blocks. Decode parses a ChainProof of Size() links and unwraps its block with the key from the
 * last pair, or with this key when there are no pairs. Contains walks a segment's tags starting
 * from this key and verifies each link against the next key's hash. GetPayload writes the size
 * followed by the key's payload.
 */
using System;
using System.IO;

/// <summary>
/// A size together with a key, stored as a binary payload.
/// </summary>
internal sealed partial class SerializedPair : BinaryPayloadBase, ITokenCodec
{
    private readonly int mSize;
    private readonly KeyExchangeInfo mKey;

    public SerializedPair(int size, KeyExchangeInfo key) : base(false)
    {
        mSize = size;
        // A null key throws at construction, so mKey is non-null everywhere below.
        mKey = key ?? throw new ArgumentNullException(StringTable.GetString(1246114179));
    }

    public static SerializedPair FromObject(object obj)
    {
        SerializedPair pair;
        if ((pair = obj as SerializedPair) != null)
            return pair;

        BinaryReader reader;
        if ((reader = obj as BinaryReader) != null)
            return ReadFrom(reader);

        Stream stream;
        if ((stream = obj as Stream) != null)
            return ReadFrom(stream);

        byte[] array;
        if ((array = obj as byte[]) != null)
            return ReadFrom(array);

        // Any other input type, including null, throws ArgumentException.
        throw new ArgumentException(string.Format(StringTable.GetString(1246114327), obj));
    }

    internal static SerializedPair ReadFrom(BinaryReader reader)
    {
        // The size is read first and the key second, the same order in which GetPayload appends
        // them.
        int size = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
        KeyExchangeInfo key = KeyExchangeInfo.ReadFrom(reader);
        return new SerializedPair(size, key);
    }

    public int Dimension()
    {
        return mSize;
    }

    public int Size()
    {
        return mSize;
    }

    public KeyExchangeInfo Key()
    {
        return mKey;
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
            return true;

        SerializedPair other = obj as SerializedPair;
        return other != null && mSize == other.mSize && mKey.Equals(other.mKey);
    }

    public override int GetHashCode()
    {
        int result = mSize;
        // For example, size 2 and a key hash of 5 give 31 * 2 + 5 = 67.
        result = 31 * result + mKey.GetHashCode();
        return result;
    }

    public override byte[] GetPayload()
    {
        return ByteBuilder.Create().Append(mSize).Append(mKey.GetPayload()).ToArray();
    }

    public SegmentWriter Decode(byte[] data)
    {
        ChainProof proof;
        try
        {
            proof = ChainProof.Parse(data, Size());
        }
        catch (IOException exc)
        {
            // Only IOException is wrapped, into a plain Exception whose message ends with the
            // parser's message.
            throw new Exception(StringTable.GetString(1246114168) + exc.Message);
        }

        KeyPair2[] pairs = proof.GetPairs();
        KeyExchangeInfo key = Key();
        if (pairs.Length != 0)
            key = pairs[pairs.Length - 1].GetSecondValue();

        return key.Unwrap(proof.GetBlock()).WithTags(pairs);
    }

    public bool Contains(SegmentWriter segment)
    {
        KeyPair2[] tags = segment.GetTags();
        // A chain of Size() keys has Size() - 1 links, so a size of 3 needs exactly 2 tags.
        if (tags.Length != Size() - 1)
            return false;

        KeyExchangeInfo current = Key();
        bool failed = false;
        for (int i = 0; i < tags.Length; i++)
        {
            EncryptedBlock block = tags[i].GetFirstValue();
            KeyExchangeInfo next = tags[i].GetSecondValue();
            // A failed link only sets the flag, so every remaining link is still checked and
            // current moves on to the next key.
            if (!ChainFactory.Verify(current, block, next.ComputeHash()))
                failed = true;

            current = next;
        }

        // The non-short-circuit & also calls current.Contains when a link failed; both conditions
        // must hold for true.
        return !failed & current.Contains(segment);
    }
}
