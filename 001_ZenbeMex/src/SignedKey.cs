/*
 * Holds a part count and a signer record as a key. FromObject accepts an existing key, a reader, a
 * stream or bytes. Serialize writes the count and then the signer's bytes. Convert(byte[]) loads a
 * bundle and builds a key block from it, and Convert(KeyBlock2) checks a chain of entries that
 * starts at the signer.
 */
using System;
using System.IO;
using System.Text;

internal sealed partial class SignedKey : KeyRecordBase, IKeyCodec
{
    private readonly int mPartNum;
    private readonly ValueRecord3 mSigner;

    public SignedKey(int partNum, ValueRecord3 signer) : base(false)
    {
        mPartNum = partNum;
        // A null signer is rejected here, so every other member can use mSigner without a null
        // check.
        mSigner = signer ?? throw new ArgumentNullException(StringTable2.Lookup(-2077811946));
    }

    public static SignedKey FromObject(object obj)
    {
        // A SignedKey is returned as the same instance. Any other type, and also null, since no
        // type test matches it, ends in ArgumentException.
        if (obj is SignedKey)
            return (SignedKey)obj;
        
        if (obj is BinaryReader)
            return FromReader((BinaryReader)obj);
        
        if (obj is Stream)
            return FromStream((Stream)obj);
        
        if (obj is byte[])
            return FromBytes((byte[])obj);
        
        throw new ArgumentException(string.Format(StringTable2.Lookup(-2077812582), obj));
    }

    internal static SignedKey FromReader(BinaryReader binaryReader)
    {
        // Reads a big-endian count and then the signer record.
        int partNum = EndianReader.ReadInt32Be(binaryReader);
        ValueRecord3 signer = ValueRecord3.Read(binaryReader);
        return new SignedKey(partNum, signer);
    }

    /// <summary>
    /// Count and Length both return the part count.
    /// </summary>
    public int Count()
    {
        return mPartNum;
    }

    public int Length()
    {
        return mPartNum;
    }

    public ValueRecord3 Signer()
    {
        return mSigner;
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
            return true;

        SignedKey other = obj as SignedKey;
        return other != null && mPartNum == other.mPartNum && mSigner.Equals(other.mSigner);
    }

    public override int GetHashCode()
    {
        // Combines the two fields as 31 * count + signer hash; count 2 with signer hash 5 gives
        // 67.
        int hash = mPartNum;
        hash = 31 * hash + mSigner.GetHashCode();
        return hash;
    }

    public override byte[] Serialize()
    {
        return BinaryBuilder.Create().WriteInt(mPartNum).Write(mSigner.GetBytes()).ToArray();
    }

    /// <summary>
    /// An IOException while loading is rethrown as a plain Exception with its message appended. The
    /// signer is used as the builder only when the bundle has no entries; otherwise the last
    /// entry's record is used.
    /// </summary>
    public KeyBlock2 Convert(byte[] data)
    {
        ItemBundle bundle;
        try
        {
            bundle = ItemBundle.Load(data, Length());
        }
        catch (IOException e)
        {
            throw new Exception(StringTable2.Lookup(-2077811965) + e.Message);
        }
        
        EntryPair[] entries = bundle.GetEntriesInternal();
        ValueRecord3 record = Signer();
        if (entries.Length != 0)
        {
            record = entries[entries.Length - 1].GetRecord();
        }
        return record.WithTrailer(bundle.GetTrailer()).Build(entries);
    }

    /// <summary>
    /// The block must hold exactly Length() - 1 entries; for example, a count of 3 needs 2 entries.
    /// Each entry is verified against the previous record, starting from the signer. A failed check
    /// does not stop the loop, and the non-short-circuit &amp; still runs the final record's
    /// Convert. The result is true only when every check passes and that final call returns true.
    /// </summary>
    public bool Convert(KeyBlock2 keyBlock)
    {
        EntryPair[] entries = keyBlock.GetEntries();
        if (entries.Length != Length() - 1)
        {
            return false;
        }
        
        ValueRecord3 record = Signer();
        bool flag = false;
        for (int i = 0; i < entries.Length; i++)
        {
            EncryptedKeyInfo keyInfo = entries[i].GetKeyInfo();
            ValueRecord3 nextRecord = entries[i].GetRecord();
            if (!KeyVerifier.Verify(record, keyInfo, nextRecord.GetKeyData()))
            {
                flag = true;
            }
            record = nextRecord;
        }
        return !flag & record.Convert(keyBlock);
    }
}
