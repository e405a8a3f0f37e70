/*
 * Static helpers for packet handling. They verify a digest against a buffer, size the transport's
 * payload from an exponent, encrypt a packet into a byte array, and write that payload as part 11
 * while recording the encryptor on the body. Failures are reported as CodecException2 with a
 * numeric code.
 */
using System.Collections.Generic;
using System.IO;

internal abstract class SignedPackage
{
    internal SignedPackage()
    {
    }
    internal virtual void VerifyDigest(byte[] data, byte[] expected)
    {
        // Reads expected.Length bytes from data and calls EnsureFullyRead before comparing; a
        // mismatch throws code 40.
        MemoryStream stream = new MemoryStream(data, false);
        byte[] actual = ArrayHelper.ReadBytes(expected.Length, stream);
        StreamHelper.EnsureFullyRead(stream);
        if (!ByteArrayHelper.AreEqual(expected, actual))
        {
            throw new CodecException2(40);
        }
    }
    internal static void ApplyFlag(PacketTransport transport, short exponent)
    {
        // A negative exponent leaves the transport unchanged.
        if (exponent >= 0)
        {
            if ((!RangeChecker.IsValid(exponent)))
            {
                throw new CodecException2(80);
            }
            // The size is 2^(8 + exponent), so an exponent of 4 gives 4096.
            int size = (1 << (8 + exponent));
            transport.SetMaxPayload(size);
        }
    }
    internal static byte[] WriteToBytes(IPacket packet, ContentEncryptor encryptor, Stream source)
    {
        MemoryStream output = new MemoryStream();
        encryptor.Encrypt(packet, output, source);
        return output.ToArray();
    }
    internal static byte[] SerializeRecords(IList<CachedImage> images)
    {
        MemoryStream output = new MemoryStream();
        StreamHelper.WriteAll(output, images);
        return output.ToArray();
    }
    internal static void SaveEncrypted(IPacket packet, PartWriter writer, ContentEncryptor encryptor, Stream source)
    {
        BodyBlock body = packet.Body();
        if (body.GetEncryptor() != null)
        {
            // A body that already has an encryptor is rejected with code 80.
            throw new CodecException2(80);
        }
        if (encryptor == null)
        {
            encryptor = ContentEncryptor.Default;
        }
        byte[] payload = WriteToBytes(packet, encryptor, source);
        writer.WritePart(11, payload);
        // The encryptor is recorded only after the part has been written.
        body.Encryptor = encryptor;
    }
    internal static int CheckCount(int value, short errorCode)
    {
        // Returns the value unchanged. It throws errorCode only when the remainder is non-zero and
        // GetLength for it is zero or negative.
        int remainder = ArrayHelper.GetRemainder(value);
        if (remainder != 0)
        {
            int length = ArrayHelper.GetLength(remainder);
            if (length < 0 || length == 0)
            {
                throw new CodecException2(errorCode);
            }
        }
        return value;
    }
}
