/// <summary>
/// Holds one JPEG scan's parameters, reads its header segment and writes it back. The parameters
/// are the component list, the spectral selection start and end, and the successive-approximation
/// nibbles; the MCU layout values are filled in by other code. ReadScanHeader expects the reader to
/// be on the two-byte segment length, and it also stores each component's selector byte in the
/// frame. WriteScanHeader emits the marker itself and builds each selector byte from the frame's DC
/// and AC selectors.
/// </summary>
internal sealed class JpegScan
{
    /// <summary>
    /// Packs the high approximation bit position into the upper nibble and the low one into the
    /// lower nibble.
    /// </summary>
    public byte ApproxBit;

    public int[] Components;

    public byte SpectralSelectorEnd = 63;

    public byte SpectralSelectorStart;

    private JpegSamplerSet downsampler;

    private int[] mcuMembership = new int[10];

    private int maxH;

    private int maxV;

    private int blocksInMcu;

    /// <summary>
    /// High must be set before Low: Low keeps the upper nibble, while High ORs into it. Starting
    /// from 0 with ahigh 2 and alow 1, ApproxBit becomes 0x21.
    /// </summary>
    public JpegScan(byte ss, byte se, int ahigh, int alow, int[] comp)
    {
        ApproxBitPosHigh = ahigh;
        ApproxBitPosLow = alow;
        SpectralSelectorStart = ss;
        SpectralSelectorEnd = se;
        Components = comp;
    }

    public JpegScan()
    {
    }

    public JpegSamplerSet Downsampler
    {
        get
        {
            return downsampler;
        }
        set
        {
            downsampler = value;
        }
    }

    public int ApproxBitPosHigh
    {
        get
        {
            return ApproxBit >> 4;
        }
        set
        {
            // ORs the shifted value into ApproxBit and keeps every bit already set; value 3 on 0
            // gives 0x30.
            ApproxBit = (byte)((int)ApproxBit | (value << 4));
        }
    }

    public int ApproxBitPosLow
    {
        get
        {
            return ApproxBit & 0xF;
        }
        set
        {
            // Clears the lower nibble and puts value there; value is expected in 0..15, and larger
            // values reach the upper nibble.
            ApproxBit = (byte)((int)(ApproxBit & 0xF0) | value);
        }
    }

    public int[] MCUMembership
    {
        get
        {
            return mcuMembership;
        }
        set
        {
            mcuMembership = value;
        }
    }

    public int MaxH
    {
        get
        {
            return maxH;
        }
        set
        {
            maxH = value;
        }
    }

    public int MaxV
    {
        get
        {
            return maxV;
        }
        set
        {
            maxV = value;
        }
    }

    public int BlocksInMcu
    {
        get
        {
            return blocksInMcu;
        }
        set
        {
            blocksInMcu = value;
        }
    }

    public static JpegScan ReadScanHeader(JpegStreamReader reader, JpegFrameHeader frame)
    {
        JpegScan scan = new JpegScan();
        reader.SkipBytes(2);
        reader.TryReadByte(out var value);
        scan.Components = new int[value];
        for (int i = 0; i < value; i++)
        {
            reader.TryReadByte(out var value2);
            bool flag = false;
            int num = 0;
            for (int j = 0; j < frame.ComponentInfos.Length; j++)
            {
                if (frame.ComponentInfos[j].Id == value2)
                {
                    flag = true;
                    num = j;
                    break;
                }
            }

            // A component id that the frame does not list stops the read with a FrameworkException
            // wrapping an ImageLoadException.
            if (!flag)
            {
                throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312990817)));
            }

            // Stores the component id itself, not its frame index; the next byte becomes that
            // frame component's EntropySelector.
            scan.Components[i] = value2;
            reader.TryReadByte(out var value3);
            frame.ComponentInfos[num].EntropySelector = (byte)value3;
        }

        reader.TryReadByte(out var value4);
        reader.TryReadByte(out var value5);
        reader.TryReadByte(out var value6);
        scan.SpectralSelectorStart = (byte)value4;
        scan.SpectralSelectorEnd = (byte)value5;
        // The last byte is stored whole, so both approximation nibbles are set at once.
        scan.ApproxBit = (byte)value6;
        return scan;
    }

    public static void WriteScanHeader(BigEndianStreamWriter ms, JpegFrameHeader frame, JpegScan scanne)
    {
        ms.WriteByte(byte.MaxValue);
        ms.WriteByte(218);
        // The length counts itself (2), the count byte, two bytes per component and the three
        // trailing bytes, so 3 components give 12.
        ms.WriteUInt16BigEndian((ushort)(6 + 2 * scanne.Components.Length));
        ms.WriteByte((byte)scanne.Components.Length);
        for (int i = 0; i < scanne.Components.Length; i++)
        {
            // Here each entry of Components is used as an index into frame.ComponentInfos.
            ComponentInfo component = frame.ComponentInfos[scanne.Components[i]];
            // The DC selector goes in the upper nibble and the AC selector in the lower one: DC 1
            // with AC 0 gives 0x10.
            byte value = (byte)((component.DCSelector << 4) | component.ACSelector);
            ms.WriteByte(component.Id);
            ms.WriteByte(value);
        }

        ms.WriteByte(scanne.SpectralSelectorStart);
        ms.WriteByte(scanne.SpectralSelectorEnd);
        ms.WriteByte(scanne.ApproxBit);
    }
}
