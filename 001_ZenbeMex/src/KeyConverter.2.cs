/// <summary>
/// Derives key identifiers and signature data from a key record by hashing the record's second
/// part. The Read* methods first turn a CipherBase4 key into a PairRecord through GuidBuilder. The
/// Create* methods hash that record's second element with Checksum and wrap the digest in a
/// ByteSequence, SignatureData or Identifier2. The Find* methods look up values already stored in
/// an ISetProvider under fixed keys and return null when nothing is there. ReadKeyBlobOrDefault
/// joins the two paths by preferring a stored identifier over a freshly computed hash.
/// </summary>
internal sealed class KeyConverter
{
    public KeyConverter()
    {
    }

    internal static ByteSource2 ReadKeyBlob(CipherBase4 key)
    {
        return CreateKeyBlob(GuidBuilder.CreateRecord(key));
    }

    internal static ByteSource2 CreateKeyBlob(PairRecord record)
    {
        return new ByteSequence(ComputeKeyHash(record));
    }

    internal static ByteSource2 ReadKeyBlobFromInfo(ContentItem2 info)
    {
        return CreateKeyBlob(info.GetInfo().GetRecord());
    }

    /// <summary>
    /// Every Create* method goes through here, so all results built from one record carry the same
    /// digest.
    /// </summary>
    private static byte[] ComputeKeyHash(PairRecord record)
    {
        return Hash(record.GetSecond().GetBytes());
    }

    private static byte[] Hash(byte[] data)
    {
        return Checksum.Compute(BoolKinds.Default, data);
    }

    public static SignatureData ReadSignatureData(CipherBase4 key)
    {
        return CreateSignatureData(GuidBuilder.CreateRecord(key));
    }

    public static SignatureData ReadSignatureDataWithOptions(CipherBase4 key, DataBlock2 block, BigNumber number)
    {
        return CreateSignatureDataWithOptions(GuidBuilder.CreateRecord(key), block, new HeaderBlock(number));
    }

    public static SignatureData CreateSignatureData(PairRecord record)
    {
        return new SignatureData(ComputeKeyHash(record));
    }

    public static SignatureData CreateSignatureDataWithOptions(PairRecord record, DataBlock2 block, HeaderBlock header)
    {
        return new SignatureData(ComputeKeyHash(record), block, header);
    }

    /// <summary>
    /// The issuer becomes the name inside the DataBlock2, and the header is taken from the info
    /// unchanged.
    /// </summary>
    public static SignatureData CreateSignatureDataFromInfo(ContentItem2 info)
    {
        var keyBlob = ReadKeyBlobOrDefault(info);
        var block = new DataBlock2(new GeneralName(info.GetIssuer()));
        var header = info.GetInfo().GetHeader();

        return new SignatureData(keyBlob, block, header);
    }

    public static Identifier2 ReadIdentifier(CipherBase4 key)
    {
        return CreateIdentifier(GuidBuilder.CreateRecord(key));
    }

    public static Identifier2 CreateIdentifier(PairRecord record)
    {
        return new Identifier2(ComputeKeyHash(record));
    }

    /// <summary>
    /// Keeps the last eight bytes of the digest and forces the high four bits of the first kept
    /// byte to 4 while keeping its low four bits. For example, 0xD7 becomes 0x07 after the mask and
    /// 0x47 after the OR.
    /// </summary>
    public static Identifier2 CreateVersionFourIdentifier(PairRecord record)
    {
        byte[] hash = ComputeKeyHash(record);
        byte[] tail = ByteArrayHelper.CopyRange(hash, hash.Length - 8, hash.Length);

        tail[0] &= 15;
        tail[0] |= 0x40;

        return new Identifier2(tail);
    }

    internal static ByteSource2 ReadKeyBlobOrDefault(ContentItem2 info)
    {
        var identifier = FindIdentifier((ISetProvider)info);
        if (identifier != null)
            return ByteSequence.FromBuffer(identifier.GetOctets());

        return ReadKeyBlobFromInfo(info);
    }

    public static AsnObject ComputeThumbprint(ByteSource2 source)
    {
        return AsnObject.Parse(source.GetContent());
    }

    public static AsnObject FindThumbprint(ISetProvider provider, ResourceKey2 key)
    {
        var value = provider.GetNamesFor(key);
        if (value != null)
            return ComputeThumbprint(value);

        return null;
    }

    /// <summary>
    /// Returns null when the provider holds nothing under the key; otherwise the stored content is
    /// decoded into SignatureData.
    /// </summary>
    public static SignatureData FindSignatureData(ISetProvider provider)
    {
        var value = provider.GetNamesFor(OrderedMap2.ConstantKey19);
        if (value != null)
            return SignatureData.FromObject(value.GetContent());

        return null;
    }

    /// <summary>
    /// Same lookup pattern as FindSignatureData, under a different fixed key.
    /// </summary>
    public static Identifier2 FindIdentifier(ISetProvider provider)
    {
        var value = provider.GetNamesFor(OrderedMap2.ConstantKey2);
        if (value != null)
            return Identifier2.FromObject(value.GetContent());

        return null;
    }
}
