/*
 * Feeds a signed package, then the data's payload, through an OaepEncoding over a digest chosen
 * from the provider code fixed at construction, and returns TryWriteBytes' result.
 */
using System;

internal sealed class StoryObject : EncryptingWriterBase
{
    private readonly int mCryptoProvider;

    public StoryObject(ByteSource3 source, KeyParameters2 key, int cryptoProvider) : base(source, key)
    {
        if (!LanguageCodes.IsAlternate(cryptoProvider))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077821955));
        }
        this.mCryptoProvider = cryptoProvider;
    }

    public override bool TryWriteEncrypted(EmbeddedObjectData data, byte[] signedPackage)
    {
        CharsetKey docInfo = data.GetContainer();
        // A missing container, or one whose code differs from mCryptoProvider, throws
        // InvalidOperationException instead of returning false.
        if (docInfo == null || LanguageCodes.ToCode(docInfo) != mCryptoProvider)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077822075) + (docInfo != null ? docInfo.ToString() : null));
        }
        int cipherMode = LanguageCodes.GetSlot(mCryptoProvider);
        IByteStream digest = AlgorithmFactory.CreateDigest(cipherMode);
        OaepEncoding signer = OaepEncoding.Create(new TableFactory(), digest);
        // Order matters: Write with false and Key first, then the package bytes, then
        // TryWriteBytes on the payload.
        signer.Write(false, Key);
        signer.WriteBytes(signedPackage, 0, signedPackage.Length);
        return signer.TryWriteBytes(data.GetPayload());
    }
}
