/// <summary>
/// Holds a key block made of a master key, a MAC key, a signature, three sized sections and
/// separate extra data. One constructor takes each part directly. The other cuts the parts from one
/// byte array in a fixed order, with section sizes taken from a state built from the options.
/// ConcatAll writes the six parts back in that same order but leaves out the extra data, which the
/// parsing constructor takes from the cipher argument instead.
/// </summary>
internal sealed class PackedKeyBlock : OptionsBase3
{
    internal byte[] masterKey;
    internal byte[] macKey;
    internal byte[] signature;
    internal byte[] sectionA;
    internal byte[] sectionB;
    internal byte[] sectionC;
    private byte[] extraData;

    public PackedKeyBlock(ContextOptions options, byte[] masterKeyData, byte[] macKeyData, byte[] signatureData,
        byte[] sectionAData, byte[] sectionBData, byte[] sectionCData, byte[] extra)
        : base(true, options)
    {
        masterKey = ByteUtil.Copy(masterKeyData);
        macKey = ByteUtil.Copy(macKeyData);
        signature = ByteUtil.Copy(signatureData);
        sectionA = ByteUtil.Copy(sectionAData);
        sectionB = ByteUtil.Copy(sectionBData);
        sectionC = ByteUtil.Copy(sectionCData);
        extraData = ByteUtil.Copy(extra);
    }

    public PackedKeyBlock(ContextOptions options, byte[] data, KeyCipher cipher) : base(true, options)
    {
        // The state is used here only to get the sizes of the three sections.
        BlockCipherState state = options.CreateState(null);
        int offset = 0;

        // Slice is called with start and end positions: bytes 0–31 hold the master key, 32–63 the
        // MAC key and 64–127 the signature.
        masterKey = ByteUtil.Slice(data, 0, 32);
        offset += 32;
        macKey = ByteUtil.Slice(data, offset, offset + 32);
        offset += 32;
        signature = ByteUtil.Slice(data, offset, offset + 64);
        offset += 64;

        // For example, 4 rows of width 10 give a 40-byte section A at bytes 128–167.
        int size = state.GetRowCount() * state.GetWidth();
        sectionA = ByteUtil.Slice(data, offset, offset + size);
        offset += size;

        size = state.GetColumnCount() * state.GetWidth();
        sectionB = ByteUtil.Slice(data, offset, offset + size);
        offset += size;

        // Section C takes a fixed 416 bytes per column.
        size = state.GetColumnCount() * 416;
        sectionC = ByteUtil.Slice(data, offset, offset + size);

        // With no cipher, extraData stays null.
        if (cipher != null)
            extraData = ByteUtil.Copy(cipher.GetData());
    }

    public byte[] ConcatAll()
    {
        return ByteUtil.Concat(new byte[][] { masterKey, macKey, signature, sectionA, sectionB, sectionC });
    }

    public byte[] GetMacKey()
    {
        return ByteUtil.Copy(macKey);
    }

    public byte[] Decrypt()
    {
        return KeyCipher.Decrypt(masterKey, extraData);
    }

    public KeyCipher ToRecord()
    {
        return new KeyCipher(GetOptions(), masterKey, extraData);
    }

    public byte[] GetMasterKey()
    {
        return ByteUtil.Copy(masterKey);
    }

    public byte[] GetSectionA()
    {
        return ByteUtil.Copy(sectionA);
    }

    public byte[] GetSectionB()
    {
        return ByteUtil.Copy(sectionB);
    }

    public byte[] GetSectionC()
    {
        return ByteUtil.Copy(sectionC);
    }

    public byte[] GetExtraData()
    {
        return ByteUtil.Copy(extraData);
    }

    public byte[] GetSignature()
    {
        return ByteUtil.Copy(signature);
    }
}
