/*
 * Reads big-endian integers, ASCII strings and byte blocks from the inner stream and never reports
 * pending data. Every read goes through ReadFully, so a short stream yields zero-filled bytes
 * rather than an error.
 */
using System;

internal sealed class ImplicitVrDicomSource : BinaryReaderBase {
    public override bool HasPendingData() {
        return false;
    }

    /// <summary>
    /// Reads two bytes, not four: [0x12, 0x34] gives 0x1234.
    /// </summary>
    public override int ReadInt32() {
        byte[] buffer = ReadFully(2);
        return (int)((buffer[0] << 8) + buffer[1]);
    }

    public override int ReadCount() {
        byte[] buffer = ReadFully(4);
        return (int)((buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3]);
    }

    public override int ReadChunk(byte[] fcTyp, int n) {
        int fcTypLong = 0;
        // With n of 2 only the last two bytes count, so [0, 0, 1, 2] gives 258.
        if (n == 2) {
            fcTypLong = (fcTyp[2] << 8) + fcTyp[3];
        }
        else {
            fcTypLong = (fcTyp[0] << 24) + (fcTyp[1] << 16) + (fcTyp[2] << 8) + fcTyp[3];
        }

        return fcTypLong;
    }

    public override string ReadString(int n)
    {
        byte[] str = ReadFully(n);
        return System.Text.Encoding.ASCII.GetString(str, 0, str.Length).Replace(StringDecoder.DecodeString(312671224), string.Empty);
    }

    public override byte[] ReadBlock(int n) {
        // An odd length is read as a string, discarded and answered with null; an even length
        // becomes n / 2 two-byte values keeping each high byte, so 0x12 0x34 0x56 0x78 gives 0x12,
        // 0x56.
        if ((n & 1) != 0) {
            this.ReadString(n);
            return null;
        }

        n /= 2;
        byte[] lan8fTvbRg = new byte[n];
        for (int i = 0; i < n; i++) {
            lan8fTvbRg[i] = Convert.ToByte(this.ReadInt32() >> 8);
        }

        return lan8fTvbRg;
    }

    private byte[] ReadFully(int n) {
        byte[] buffer = new byte[n];
        // At end of stream the missing bytes stay zero.
        int total = 0, read;
        while (total < n && (read = this.GetInnerStream().Read(buffer, total, n - total)) > 0) {
            total += read;
        }
        return buffer;
    }
}
