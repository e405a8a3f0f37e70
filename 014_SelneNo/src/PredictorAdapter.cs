/*
 * Wraps another PixelBuffer2 and converts its pixel bytes as samples of 8 or 16 bits, taking size
 * and bit depth from that buffer when constructed. ReadPixels lets the wrapped buffer fill the
 * array, then reads it back as big-endian samples and rewrites them in machine order. ApplyData
 * re-encodes each sample through BinaryStreamWriter before passing the bytes to the wrapped
 * buffer's AssignData.
 */
using System;
using System.IO;

internal sealed class PredictorAdapter : PixelBuffer2
{
    private readonly PixelBuffer2 m_GraphicsFactory;

    public PredictorAdapter(PixelBuffer2 a)
        : base(a.GetSize(), a.GetBitDepth())
    {
        // The wrapped buffer owns the storage, so GetData reads straight through to it.
        m_GraphicsFactory = a;
    }

    protected override bool IsDataReference()
    {
        return true;
    }

    public override byte[] GetData()
    {
        return m_GraphicsFactory.GetData();
    }

    internal override void ReadPixels(byte[] a)
    {
        m_GraphicsFactory.ReadPixels(a);
        int b;
        byte[] c;
        int g;

        // An empty image leaves the array exactly as the wrapped buffer filled it.
        int length = GetSize().Width * GetSize().Height;
        if (length == 0)
        {
            return;
        }
        // This is bytes per sample; depths below 8 give 0 and skip conversion.
        g = m_GraphicsFactory.GetBitDepth() >> 3;
        if (g == 0)
        {
            return;
        }
        c = new byte[a.Length];
        b = 0;

        using (MemoryStream stream = new MemoryStream(a))
        {
            BigEndianReader3 reader = new BigEndianReader3(stream);
            // A 4x2 image at 16 bits converts 16 bytes as 8 two-byte samples.
            while (b < length * g)
            {
                int colorDepth = m_GraphicsFactory.GetBitDepth();
                switch (colorDepth)
                {
                    case 8:
                        byte temp = reader.ReadUInt8();
                        c[b] = temp;
                        b++;
                        break;
                    case 16:
                        // BitConverter.GetBytes uses machine byte order, so on little-endian hosts
                        // each big-endian pair comes out swapped.
                        Buffer.BlockCopy(BitConverter.GetBytes(reader.ReadBigInt16()), 0, c, b, g);
                        b += g;
                        break;
                    default:
                        // Only 8 and 16 bits are handled; any other depth throws.
                        throw new Exception(StringTable.GetString(1522728698));
                }
            }
        }
        Buffer.BlockCopy(c, 0, a, 0, c.Length);
    }

    internal override void ApplyData(byte[] buffer)
    {
        // An empty buffer reaches AssignData unconverted.
        if (buffer.Length != 0)
        {
            int i;
            BinaryStreamWriter baseod;
            byte[] arra = new byte[buffer.Length];
            using (MemoryStream baseo = new MemoryStream(arra))
            {
                baseod = new BinaryStreamWriter(baseo);
                switch (m_GraphicsFactory.GetBitDepth())
                {
                    case 8:
                        baseod.WriteBytes(buffer, 0, buffer.Length);
                        break;
                    case 16:
                        // Each two-byte pair is read in machine order before WriteInt16 encodes
                        // it.
                        for (i = 0; i < buffer.Length; i += 2)
                        {
                            byte[] arr = new byte[2];
                            Buffer.BlockCopy(buffer, i, arr, 0, 2);
                            baseod.WriteInt16(BitConverter.ToInt16(arr, 0));
                        }
                        break;
                    default:
                        throw new Exception(StringTable.GetString(1522728698));
                }
                baseod.Flush();
                buffer = arra;
            }
        }
        m_GraphicsFactory.AssignData(buffer);
    }
}
