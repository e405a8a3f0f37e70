/*
 * Describes one image component: its id, sampling factors, quantization and entropy table
 * selectors, and the block and MCU sizes that other code fills in. Two pairs of four-bit values
 * are packed into single fields, with the first of each pair in the upper nibble: sampling factors
 * H and V in samplingFactor, and DC and AC selectors in EntropySelector. CreateComponents builds a
 * three-component set from one pair of sampling factors.
 */
using System;

internal sealed class ComponentInfo
{
    public int WidthInBlocks;
    /// <summary>
    /// Packed sampling factors, with H in bits 4–7 and V in bits 0–3; for H = 2 and V = 1 it holds
    /// 0x21.
    /// </summary>
    public byte samplingFactor;
    private int entropySelector;
    private int heightInBlocks;
    private byte id;
    private int lastColWidth;
    private int lastRowHeight;
    private int mcuBlocks;
    private int mcuHeight;
    private int mcuWidth;
    private byte quantizationDestinationSelector;
    private int downsampledWidth;
    private int downsampledHeight;
    private int dataPosition;
    private IByteFilter upSampler;

    /// <summary>
    /// The order matters. H and DCSelector OR their value into the upper nibble without clearing
    /// it, so they store exactly that value only on the zero fields of a new instance. V and
    /// ACSelector then keep the upper nibble and replace the lower one.
    /// </summary>
    public ComponentInfo(byte id, byte horizontal, byte vertical, byte quantizationSelector, byte dcSelector, byte acSelector)
    {
        Id = id;
        H = horizontal;
        V = vertical;
        QuantizationDestinationSelector = quantizationSelector;
        DCSelector = dcSelector;
        ACSelector = acSelector;
    }

    public byte ACSelector
    {
        get
        {
            return (byte)(EntropySelector & 15);
        }

        set
        {
            // Keeps the DC selector in the upper nibble; value must stay within 0–15, or it spills
            // into those bits.
            EntropySelector = (byte)((EntropySelector & 240) | value);
        }
    }

    public byte DCSelector
    {
        get
        {
            return (byte)(EntropySelector >> 4);
        }

        set
        {
            EntropySelector = (byte)(EntropySelector | (value << 4));
        }
    }

    public int EntropySelector
    {
        get
        {
            return this.entropySelector;
        }

        set
        {
            entropySelector = value;
        }
    }

    public byte H
    {
        get
        {
            return (byte)(samplingFactor >> 4);
        }

        set
        {
            samplingFactor = (byte)(samplingFactor | (value << 4));
        }
    }

    public int HeightInBlocks
    {
        get
        {
            return this.heightInBlocks;
        }

        set
        {
            heightInBlocks = value;
        }
    }

    public byte Id
    {
        get
        {
            return this.id;
        }

        set
        {
            id = value;
        }
    }

    public int LastColWidth
    {
        get
        {
            return this.lastColWidth;
        }

        set
        {
            lastColWidth = value;
        }
    }

    public int LastRowHeight
    {
        get
        {
            return this.lastRowHeight;
        }

        set
        {
            lastRowHeight = value;
        }
    }

    public int MCUBlocks
    {
        get
        {
            return this.mcuBlocks;
        }

        set
        {
            mcuBlocks = value;
        }
    }

    public int MCUHeight
    {
        get
        {
            return this.mcuHeight;
        }

        set
        {
            mcuHeight = value;
        }
    }

    /// <summary>
    /// Another name for V; it reads and writes the same low nibble of samplingFactor.
    /// </summary>
    public byte MCUSampleHeight
    {
        get
        {
            return V;
        }

        set
        {
            V = value;
        }
    }

    public int MCUWidth
    {
        get
        {
            return this.mcuWidth;
        }

        set
        {
            mcuWidth = value;
        }
    }

    public byte QuantizationDestinationSelector
    {
        get
        {
            return this.quantizationDestinationSelector;
        }

        set
        {
            quantizationDestinationSelector = value;
        }
    }

    public byte V
    {
        get
        {
            return (byte)(samplingFactor & 15);
        }

        set
        {
            samplingFactor = (byte)((samplingFactor & 240) | value);
        }
    }

    public int DownsampledWidth
    {
        get
        {
            return this.downsampledWidth;
        }

        set
        {
            downsampledWidth = value;
        }
    }

    public int DownsampledHeight
    {
        get
        {
            return this.downsampledHeight;
        }

        set
        {
            downsampledHeight = value;
        }
    }

    public int DataPosition
    {
        get
        {
            return this.dataPosition;
        }

        set
        {
            dataPosition = value;
        }
    }

    public IByteFilter UpSampler
    {
        get
        {
            return this.upSampler;
        }

        set
        {
            upSampler = value;
        }
    }

    /// <summary>
    /// Requires exactly two sampling factors, horizontal then vertical, and throws
    /// ArgumentException otherwise. Component 1 gets them, and components 2 and 3 get 1×1 sampling.
    /// All three use quantization table 0 and AC table 0, with DC tables 0, 1 and 2. For {2, 2},
    /// component 1 has samplingFactor 0x22, and components 2 and 3 have 0x11.
    /// </summary>
    public static ComponentInfo[] CreateComponents(ushort[] samplingFactors)
    {
        if (samplingFactors.Length != 2)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312992665));
        }

        var horizontal = (byte)samplingFactors[0];
        var vertical = (byte)samplingFactors[1];

        return new ComponentInfo[]
        {
            new ComponentInfo(1, horizontal, vertical, 0, 0, 0), new ComponentInfo(2, 1, 1, 0, 1, 0),
                                                                 new ComponentInfo(3, 1, 1, 0, 2, 0)
        };
    }
}
