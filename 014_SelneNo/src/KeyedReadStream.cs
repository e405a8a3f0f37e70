using System.Collections.Generic;
using System.IO;

/// <summary>
/// Decrypts a byte stream with a rolling 16-bit key; a randomBytesCount of -1 turns off both
/// decryption and header skipping.
/// </summary>
internal sealed class KeyedReadStream : SeekableStreamWrapper
{
    private readonly bool isCharStringKey;

    private readonly int randomBytesCount;

    private int key;

    private int lastDecoded;

    private bool isFlushed;

    private readonly int multiplier = 52845;

    private readonly int increment = 22719;

    private bool isFirstRead = true;

    private readonly Queue<int> pushedBack = new Queue<int>(1);

    public KeyedReadStream(Stream sourceStream, int key = 55665, int randomBytesCount = 4) : base(
        sourceStream)
    {
        this.key = key;
        // Key 4330 also keeps CR and LF in the header instead of skipping them.
        isCharStringKey = key == 4330;
        this.randomBytesCount = randomBytesCount;
    }

    private int Decrypt(int currentBuffer)
    {
        if (randomBytesCount == -1)
        {
            return currentBuffer;
        }

        // With the default key 55665, key >>> 8 is 217, so a first cipher byte of 0 decodes to
        // 217.
        int decrypted = (currentBuffer ^ (key >>> 8)) % 256;

        // The next key depends on the cipher byte, not the decoded one, so bytes must be decrypted
        // in stream order.
        key = ((currentBuffer + key) * multiplier + increment) % 65536;
        lastDecoded = decrypted;

        return decrypted;
    }

    public override void Flush()
    {
        // After Flush every read reports end of stream, except for a byte already pushed back by
        // Seek.
        isFlushed = true;
    }

    public override int Read(byte[] destination, int offset, int count)
    {
        // Returns fewer than count when the source ends partway.
        for (int innerOffset = offset; innerOffset < offset + count; innerOffset++)
        {
            int readByte = ReadByte();
            if (readByte == -1)
                return innerOffset - offset;

            destination[innerOffset] = (byte) readByte;
        }

        return count;
    }

    public override int ReadByte()
    {
        if (pushedBack.Count > 0)
            return pushedBack.Dequeue();

        if (isFlushed)
        {
            return -1;
        }

        // The first read consumes randomBytesCount header bytes only to advance the key; they are
        // never returned.
        if (isFirstRead)
        {
            int headerLength = randomBytesCount;

            if (headerLength != -1)
            {
                var buff = new byte[headerLength];
                bool isBinary = false;
                for (int i = 0; i < headerLength; i++)
                {
                    int singleByte = base.ReadByte();
                    if (!isCharStringKey)
                    {
                        if (singleByte == 0x0A || singleByte == 0x0D)
                        {
                            --i;
                            continue;
                        }
                    }

                    buff[i] = (byte) singleByte;
                    if (!char.IsDigit((char) singleByte) && (singleByte < 'a' || singleByte > 'f') &&
                        (singleByte < 'A' || singleByte > 'F'))
                    {
                        isBinary = true;
                    }
                }

                // If any header byte is not a hex digit, the stream is binary and the header bytes
                // are decrypted as read.
                if (isBinary)
                {
                    for (int i = 0; i < buff.Length; i++)
                    {
                        Decrypt(buff[i] & 0xff);
                    }
                }
                else
                {
                    // If every header byte is a hex digit, the header decodes to half as many
                    // bytes. PsStream is then wrapped for hex decoding and the missing bytes are
                    // read from it. For example, 4 chars give 2 bytes plus 2 more reads.
                    var b = new HexDecodingStream(new MemoryStream(buff), true);
                    int decodedCount = 0;
                    int n;
                    while ((n = b.ReadByte()) >= 0)
                    {
                        Decrypt(n);
                        decodedCount++;
                    }

                    PsStream = new HexDecodingStream(PsStream, true);
                    for (; decodedCount < headerLength; decodedCount++)
                    {
                        Decrypt(base.ReadByte());
                    }
                }
            }

            isFirstRead = false;
        }

        var nextByte = base.ReadByte();
        if (nextByte == -1) return nextByte;
        return Decrypt(nextByte);
    }

    public override long Seek(int count)
    {
        if (count != 1)
        {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312944186));
        }

        // Only a one-byte step back is allowed: the last decoded byte is queued for the next
        // ReadByte, and Seek returns Position without changing it.
        pushedBack.Enqueue(lastDecoded);

        var retVal = Position;

        return retVal;
    }
}
