/*
 * Holds five protection values and writes them to, or reads them from, a binary stream in one
 * fixed order. The values are an algorithm, a byte array returned as the salt, a second array
 * returned as the verifier, an integer and a dictionary of byte buffers. The short constructor
 * fills the algorithm and first array with built-in defaults, and Load mirrors Save field by
 * field.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ProtectionHeader
{
    /// <summary>
    /// Defaults to EffectFormat.CombiningTilde and an array obtained from the built-in table
    /// through ByteArrayHelper.achy.
    /// </summary>
    public ProtectionHeader(byte[] origObjData, int origObjEmbSize, IDictionary<int, byte[]> unionFormatBuffers)
        : this(EffectFormat.CombiningTilde, ByteArrayHelper.achy(OdfUrl), origObjData, origObjEmbSize, unionFormatBuffers)
    {
    }

    public ProtectionHeader(EffectFormat typeMajor, byte[] typeOdfUrl, byte[] origObjData, int origObjEmbOriginSize, IDictionary<int, byte[]> unionFormatBuffers)
    {
        this.typeMajor = typeMajor;
        this.typeOdfUrl = typeOdfUrl;
        this.origObjData = origObjData;
        this.origObjEmbOriginSize = origObjEmbOriginSize;
        this.unionFormatBuffers = unionFormatBuffers;
    }

    private static readonly byte[] OdfUrl =
    {
        0xCF, 0x21, 0xAD, 0x74, 0xE5, 0x9A, 0x61, 0x11, 0xBE, 0x1D, 0x8C, 0x02, 0x1E, 0x65, 0xB8, 0x91,
        0xC2, 0xA2, 0x11, 0x16, 0x7A, 0xBB, 0x8C, 0x5E, 0x07, 0x9E, 0x09, 0xE2, 0xC8, 0xA8, 0x33, 0x9C
    };

    /// <summary>
    /// Returns the integer passed to the constructor's size argument; GetSalt and GetVerifier
    /// likewise return the first and second arrays.
    /// </summary>
    public int GetSpinCount()
    {
        return origObjEmbOriginSize;
    }

    public IDictionary<int, byte[]> GetExtras()
    {
        return unionFormatBuffers;
    }

    public byte[] GetSalt()
    {
        return typeOdfUrl;
    }

    public byte[] GetVerifier()
    {
        return origObjData;
    }

    public EffectFormat GetAlgorithm()
    {
        return typeMajor;
    }

    /// <summary>
    /// Compares the built-in table with the stored first array through ByteArrayHelper.achx.
    /// </summary>
    public bool IsVerified()
    {
        return ByteArrayHelper.achx(OdfUrl, typeOdfUrl);
    }

    /// <summary>
    /// Writes data into the specified stream in binary format.
    /// </summary>
    public void Save(IPacket version, Stream stream)
    {
        ArrayHelper.awyf(typeMajor, stream);
        stream.Write(typeOdfUrl, 0, typeOdfUrl.Length);
        ArrayHelper.awyf(origObjData, stream);
        ArrayHelper.awyg(origObjEmbOriginSize, stream);
        // A zero count is always written here, and Load throws CodecException2(47) if it reads any
        // other value.
        ArrayHelper.awyf((short)0, stream);

        StreamHelper.dpuv(stream, unionFormatBuffers);
    }

    /// <summary>
    /// Reads the data written by Save in binary format from the stream.
    /// </summary>
    /// <param name="stream"></param>
    public static ProtectionHeader Load(MemoryStream stream)
    {
        EffectFormat type = ArrayHelper.awyn(stream);
        // The first array is read as exactly 32 bytes.
        byte[] OdfUrl = ArrayHelper.awyj(32, stream);
        byte[] origObjData = ArrayHelper.awyf(stream, 0, 32);
        int elemSize = ArrayHelper.awyg(stream);
        short unionFormatCount = ArrayHelper.awyf(stream);
        if (unionFormatCount != 0)
            throw new CodecException2(47);
        IDictionary<int, byte[]> unionFormatBuffers = StreamHelper.dpvw(stream);
        return new ProtectionHeader(type, OdfUrl, origObjData, elemSize, unionFormatBuffers);
    }

    private readonly EffectFormat typeMajor;

    private readonly byte[] typeOdfUrl;

    private readonly byte[] origObjData;

    private readonly int origObjEmbOriginSize;

    private readonly IDictionary<int, byte[]> unionFormatBuffers;
}
