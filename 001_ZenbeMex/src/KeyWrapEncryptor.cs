/*
 * Produces and checks authentication tags with a codec taken from the configured key's owner.
 * Configure stores the parameters as the signing or the verification key by its flag, and a
 * parameter of the wrong type fails the cast. TransformWithKey rebuilds the encoded layout of a
 * 4-byte little-endian tag length, the data and the tag, and succeeds only if decoding reports
 * true and reproduces the data.
 */
using System;

internal sealed class KeyWrapEncryptor : IEncryptor
{
    private KeyDataBlob _signingKey;

    private VerificationKeyData _verificationKey;

    public KeyWrapEncryptor()
    {
    }

    public void Configure(bool forSigning, ICipherParameters parameters)
    {
        if (forSigning)
        {
            _signingKey = (KeyDataBlob)parameters;
        }
        else
        {
            _verificationKey = (VerificationKeyData)parameters;
        }
    }

    public byte[] Transform(byte[] data)
    {
        CodecBinding codec = _signingKey.Owner().GetCodec();
        byte[] buffer = new byte[codec.GetEncodedLength(data.Length)];
        codec.Encode(buffer, data, _signingKey.GetKeyData());
        byte[] tag = new byte[codec.GetTagLength()];
        // The tag is copied from offset data.Length + 4, where TransformWithKey's layout places
        // it; with 10 data bytes it starts at offset 14.
        Array.Copy(buffer, data.Length + 4, tag, 0, codec.GetTagLength());
        return tag;
    }

    public bool TransformWithKey(byte[] data, byte[] tag)
    {
        CodecBinding codec = _verificationKey.Owner().GetCodec();
        byte[] recovered = new byte[data.Length];
        byte[] encoded = ByteArrayHelper.Concat(new byte[][] { EndianBitConverter.GetUInt32LittleEndianBytes((uint)tag.Length), data, tag });
        bool result = codec.Decode(recovered, encoded, _verificationKey.GetKeyData());
        if (!ByteArrayHelper.AreEqual(data, recovered))
        {
            return false;
        }
        return result;
    }
}
