/*
 * Pairs a name with an optional 20-byte public key and serializes the pair. The written form is
 * the name bytes, then a flag byte: 0 means no key follows, and 1 means 20 raw key bytes follow.
 */
using System;
using System.IO;

internal sealed class PublicKeyInfo
{
    readonly string _name;
    readonly byte[] _publicKey;

    public PublicKeyInfo(string name, byte[] publicKey)
    {
        // The name must pass `ArrayHelper.IsNullOrEmpty` as non-empty and be shorter than 65536
        // characters. The key may be null, but if present it must be exactly 20 bytes.
        if (ArrayHelper.IsNullOrEmpty(name) || name.Length >= 65536)
            throw new ArgumentException(StringTable2.Lookup(-2077826520), StringTable2.Lookup(-2077848536));
        if (publicKey != null && publicKey.Length != 20)
            throw new ArgumentException(StringTable2.Lookup(-2077848539), StringTable2.Lookup(-2077848452));

        _name = name;
        _publicKey = publicKey;
    }

    public string GetName()
    {
        return _name;
    }

    public byte[] GetPublicKey()
    {
        return _publicKey;
    }

    /// <summary>
    /// Writes data to the specified stream.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        ArrayHelper.WriteBytes(TextConverter.StringToBytes(_name), stream);

        if (_publicKey == null)
        {
            ArrayHelper.WriteByte(0, stream);
            return;
        }
        ArrayHelper.WriteByte(1, stream);
        stream.Write(_publicKey, 0, _publicKey.Length);
    }

    /// <summary>
    /// Reads data from the specified stream.
    /// </summary>
    /// <param name="stream">The stream from which data will be read</param>
    public static PublicKeyInfo ReadFrom(IPacket packet, Stream stream)
    {
        string name = TextConverter.BytesToString(ArrayHelper.ReadBytes(stream, 1));

        byte[] publicKey = null;
        // Flag 0 yields a null key but throws `CodecException2` with code 47 when the packet is
        // strict. Flag 1 reads exactly 20 bytes. Any other flag throws with the same code.
        switch (ArrayHelper.ReadByte(stream))
        {
            case 0:
                if (ArrayHelper.IsStrict(packet))
                    throw new CodecException2((short)47);
                break;
            case 1:
                publicKey = ArrayHelper.ReadFixed(20, stream);
                break;
            default:
                throw new CodecException2((short)47);
        }
        return new PublicKeyInfo(name, publicKey);
    }
}
