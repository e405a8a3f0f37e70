/*
 * Reads one length-prefixed signature subpacket from a stream and wraps its body in a record class
 * chosen by its type byte. Returns null at the end of the stream.
 */
using System.IO;

internal sealed class PacketReader2
{
    private readonly Stream input;

    public PacketReader2(Stream bcpIn)
    {
        input = bcpIn;
    }

    public BinaryRecordBase ReadPacket() {
        int hdr = input.ReadByte();
        if (hdr < 0) {
            return null;
        }

        int length = 0;

        // A first byte below 192 is the length itself. From 192 to 223 a second byte follows; for
        // example, 200 then 10 gives ((200-192)<<8)+10+192 = 2250. After 255 comes a four-byte
        // big-endian length. Values 224 to 254 leave the length at 0, which the check below
        // rejects.
        if (hdr < 192) {
            length = hdr;
        }
        else if (hdr <= 223) {
            length = ((hdr - 192) << 8) + (input.ReadByte()) + 192;
        }
        else if (hdr == 255) {
            length = (input.ReadByte() << 24) | (input.ReadByte() << 16)
                | (input.ReadByte() << 8) | input.ReadByte();
        }

        int v3 = input.ReadByte();
        if (v3 < 0) {
            throw new EndOfStreamException("unexpected EOF reading signature sub packet");
        }

        // The length counts the type byte, so the body is length-1 bytes; for example, length 5
        // gives a 4-byte body.
        if (length < 1) {
            throw new IOException("invalid signature sub packet length");
        }

        // On seekable streams the body size is checked against the remaining bytes before the
        // array is allocated.
        if (input.CanSeek && length - 1 > input.Length - input.Position) {
            throw new EndOfStreamException();
        }

        byte[] array = new byte[length - 1];
        if (StreamUtility.ReadFully(input, array) < array.Length) {
            throw new EndOfStreamException();
        }

        // The high bit of the type byte is passed to each record as a flag, and the low seven bits
        // choose the class. Types not listed fall back to BinaryRecordBase.
        bool flag = (v3 & 128) != 0;
        blq v4 = (blq)v3 & (blq)127;
        switch (v4) {
            case blq.CreationTime:
                return new TimestampCodec(flag, array);
            case blq.KeyExpireTime:
                return new BigEndianCodec(flag, array);
            case blq.ExpireTime:
                return new BigEndianConverter2(flag, array);
            case blq.Revocable:
                return new BooleanFlagValue(flag, array);
            case blq.Exportable:
                return new ByteFlag(flag, array);
            case blq.IssuerKeyId:
                return new LongByteCodec(flag, array);
            case blq.TrustSignature:
                return new BytePairReader(flag, array);
            case blq.PreferredSymmetricAlgorithms:
                return new ByteArrayConverter(v4, flag, array);
            case blq.PreferredHashAlgorithms:
                return new ByteArrayConverter(v4, flag, array);
            case blq.PreferredCompressionAlgorithms:
                return new ByteArrayConverter(v4, flag, array);
            case blq.KeyFlags:
                return new IntegerBytes(flag, array);
            case blq.PrimaryUserId:
                return new BoolFlagValue(flag, array);
            case blq.SignerUserId:
                return new Latin1Codec(flag, array);
            case blq.NotationData:
                return new TaggedRecord2(flag, array);
            default:
                return new BinaryRecordBase(v4, flag, array);
        }
    }
}
