/*
 * Holds one segment of a stored stream and loads it at most once. A segment built from a report
 * context is marked done and loads with no reader. A segment built from a SceneNode2 reads from
 * that node's source: the length field is the start position and the padding field is the number
 * of bytes. Subclasses do the parsing in the virtual OnLoad, while GetBytes and GetRawBytes copy
 * the bytes out together with a length and a checksum. In the registry's tolerant mode, a stream
 * that ends early yields empty data instead of an exception.
 */
using System.IO;

internal class StreamSegment
{
    private bool isDone;

    private ReportContext context;

    private SceneNode2 sceneNode;

    private uint checksum;

    private uint length;

    private uint padding;

    private bool loaded;

    private object syncRoot = new object();

    internal StreamSegment(ReportContext reportContext, DocumentSession session)
    {
        isDone = true;
        context = reportContext;
        sceneNode = new SceneNode2(null, session, reportContext);
    }

    internal StreamSegment(SceneNode2 node, uint segmentChecksum, uint segmentLength, uint segmentPadding)
    {
        isDone = false;
        sceneNode = node;
        context = node.GetOptions();
        checksum = segmentChecksum;
        length = segmentLength;
        padding = segmentPadding;
    }

    public ReportContext GetSource()
    {
        return context;
    }

    internal SceneNode2 GetReader()
    {
        return sceneNode;
    }

    internal bool IsDone()
    {
        return isDone;
    }

    internal void SetDone(bool value)
    {
        isDone = value;
    }

    private uint GetChecksum()
    {
        return checksum;
    }

    public uint GetLength()
    {
        return length;
    }

    protected uint GetPadding()
    {
        return padding;
    }

    internal void Load()
    {
        // The flag is checked once without the lock and again inside it, so concurrent callers run
        // OnLoad only once.
        if (loaded)
        {
            return;
        }
        lock (syncRoot)
        {
            if (loaded)
            {
                return;
            }
            try
            {
                if (IsDone())
                {
                    OnLoad(null);
                    return;
                }
                // Each load opens a fresh reader over the node's source and disposes it
                // afterwards.
                using (BinaryStreamReader3 reader = new BinaryStreamReader3(GetReader().CreateSource()))
                {
                    OnLoad(reader);
                }
            }
            catch (EndOfStreamException)
            {
                if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Tolerant)
                {
                    throw;
                }
            }
            finally
            {
                // Set even when loading throws, so a failed load is never retried.
                loaded = true;
            }
        }
    }

    internal virtual void OnLoad(BinaryStreamReader3 reader)
    {
    }

    internal virtual bool NeedsLoad()
    {
        return true;
    }

    internal virtual void OnSave(BinaryStreamReader3 reader)
    {
    }

    internal virtual void GetBytes(out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        try
        {
            using (BinaryStreamReader3 reader = new BinaryStreamReader3(GetReader().CreateSource()))
            {
                reader.SetPosition(GetLength());
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream))
                    {
                        // The bytes go through a writer so that PadAndFinish can extend them to a
                        // four-byte boundary.
                        writer.WriteBytes(reader.ReadBytes((int)GetPadding()));
                        PadAndFinish(writer, memoryStream, out data, out dataLength, out dataChecksum);
                    }
                }
            }
        }
        catch (EndOfStreamException)
        {
            if (ClassRegistry.GetInstance().GetMode() == ClassRegistry.RegistryMode.Tolerant)
            {
                // Tolerant fallback: an empty array, length 0 and the checksum of no bytes, which
                // is 0.
                data = new byte[0];
                dataLength = 0u;
                dataChecksum = ComputeChecksum(data);
                return;
            }
            throw;
        }
    }

    internal virtual void GetRawBytes(out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        try
        {
            using (BinaryStreamReader3 reader = new BinaryStreamReader3(GetReader().CreateSource()))
            {
                reader.SetPosition(GetLength());
                // Unlike GetBytes, no padding is added, and the checksum is the one stored at
                // construction rather than one computed from the bytes.
                data = reader.ReadBytes((int)GetPadding());
                dataLength = GetPadding();
                dataChecksum = checksum;
            }
        }
        catch (EndOfStreamException)
        {
            if (ClassRegistry.GetInstance().GetMode() == ClassRegistry.RegistryMode.Tolerant)
            {
                data = new byte[0];
                dataLength = 0u;
                dataChecksum = ComputeChecksum(data);
                return;
            }
            throw;
        }
    }

    internal void PadAndFinish(BinaryStreamWriter writer, MemoryStream stream, out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        // The length is taken before padding; for example, 6 bytes give length 6 and an 8-byte
        // array that ends in two zeros.
        dataLength = (uint)writer.GetPosition();
        while (writer.GetPosition() % 4 != 0L)
        {
            writer.WriteByte(0);
        }
        // MemoryStream.ToArray still returns the contents after Close.
        stream.Close();
        data = stream.ToArray();
        dataChecksum = ComputeChecksum(data);
    }

    internal static uint ComputeChecksum(byte[] data)
    {
        // Bytes past the last whole four-byte word are not counted.
        int wordCount = data.Length / 4;
        int byte0Sum = 0;
        int byte1Sum = 0;
        int byte2Sum = 0;
        int byte3Sum = 0;
        int index = 0;
        for (int word = 0; word < wordCount; word++)
        {
            byte0Sum += data[index++] & 0xFF;
            byte1Sum += data[index++] & 0xFF;
            byte2Sum += data[index++] & 0xFF;
            byte3Sum += data[index++] & 0xFF;
        }
        // Summing each byte position on its own and shifting at the end gives the same result as
        // adding the big-endian 32-bit words with wraparound. For example, 01 02 03 04 01 00 00 00
        // gives 0x02020304.
        return (uint)(byte3Sum + (byte2Sum << 8) + (byte1Sum << 16) + (byte0Sum << 24));
    }
}
