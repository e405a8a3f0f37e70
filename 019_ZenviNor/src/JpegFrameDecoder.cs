/*
 * Decodes a lossless JPEG frame into an interleaved 8-bit buffer. DecodeFrame reads markers until
 * EOI: Huffman tables from the shared context and from DHT segments are stored by table id, SOF3
 * reads the frame and allocates buffers, and each SOS reads its scan, lays out the MCU, decodes
 * samples, reverses prediction and runs per-component filters. Frame, scan, tables and reader all
 * live on DecoderContext, so each step reads what an earlier marker stored there. Component planes
 * hold shorts at padded size, and at EOI the requested rectangle is copied out and scaled to 8
 * bits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;

/// <summary>
/// Values 1 to 7 are the predictor numbers a scan carries; UndoPrediction casts scan.Predictor to
/// this type, and any other value reaches its default branch and throws.
/// </summary>
internal enum LosslessPredictor
{
    Left = 1,
    Above = 2,
    AboveLeft = 3,
    Planar = 4,
    LeftGradient = 5,
    AboveGradient = 6,
    Average = 7
}

internal sealed partial class JpegFrameDecoder : CadTableBase, IDataHolder
{
    private PixelValueReader pixelReader;

    /// <summary>
    /// One short plane per frame component, in the order of the frame's entries, at padded width
    /// and height.
    /// </summary>
    private PixelBuffer8<short>[] componentBuffers;

    /// <summary>
    /// Interleaved bytes, one per component per pixel, filled only by CopyToOutput.
    /// </summary>
    private PixelBuffer8<byte> outputBuffer;

    private int bufferSize;

    private CacheNode data;

    public PixelBuffer8<byte> GetPredictorBuffer()
    {
        return this.outputBuffer;
    }

    public int GetBufferSize()
    {
        return this.bufferSize;
    }

    [SpecialName]
    public CacheNode GetData()
    {
        return this.data;
    }

    [SpecialName]
    public void SetData(CacheNode value)
    {
        this.data = value;
    }

    public void DecodeFrame(JpegSegmentReader reader, Rectangle bounds)
    {
        // Tables already in the context are registered first; a later DHT segment with the same id
        // replaces them.
        if (this.DecoderContext.GetTables() != null && this.DecoderContext.GetTables().GetHuffmanTables() != null)
        {
            foreach (HuffmanTable2 item in this.DecoderContext.GetTables().GetHuffmanTables())
            {
                this.DecoderContext.GetHuffmanTableMap()[(int)item.TableId] = item;
            }
        }
        bool done = false;
        while (!done)
        {
            switch (this.DecoderContext.GetReader().ReadMarker())
            {
                // At EOI the output is copied; only then are the component planes released, since
                // CopyToOutput reads them.
                case JpegMarker.Eoi:
                    done = true;
                    this.CopyToOutput(bounds);
                    this.DisposeComponentBuffers();
                    break;
                case JpegMarker.DRI:
                    // DRI and DNL markers are not supported and stop decoding with
                    // NotSupportedException.
                    throw new NotSupportedException(ResourceStrings2.GetString(-923677083));
                case JpegMarker.SOF3:
                    this.DecoderContext.SetFrame(PaletteRecord.ReadPalette(this.DecoderContext.GetReader(), MarkerCode2.SOF3));
                    this.DecoderContext.SetBaseline(false);
                    this.AllocateBuffers(bounds);
                    break;
                case JpegMarker.SOS:
                    this.DecoderContext.SetScan(ScanDescriptor.Read(this.DecoderContext.GetReader(), this.DecoderContext.GetFrame()));
                    this.PrepareScan();
                    this.DecodeScan();
                    this.UndoPrediction();
                    this.ApplyFilters(new PixelFilterMap(this.DecoderContext));
                    break;
                case JpegMarker.DNL:
                    throw new NotSupportedException(ResourceStrings2.GetString(-923677098));
                case JpegMarker.DHT:
                    foreach (HuffmanTable2 item2 in HuffmanTable2.ReadTables(this.DecoderContext.GetReader()))
                    {
                        this.DecoderContext.GetHuffmanTableMap()[(int)item2.TableId] = item2;
                    }
                    break;
                case JpegMarker.NotAMarker:
                // NotAMarker and SOI need no action; any other marker is skipped by its length
                // field.
                case JpegMarker.Soi:
                    break;
                default:
                    this.SkipSegment();
                    break;
            }
        }
    }

    public void DisposeBuffer()
    {
        if (this.outputBuffer != null)
        {
            // The null check makes repeated calls harmless, and bufferSize returns to 0 along with
            // the buffer.
            this.outputBuffer.Dispose();
            this.outputBuffer = null;
            this.bufferSize = 0;
        }
    }

    private void DisposeComponentBuffers()
    {
        if (this.componentBuffers != null)
        {
            for (int i = 0; i < this.componentBuffers.Length; i++)
            {
                if (this.componentBuffers[i] != null)
                {
                    this.componentBuffers[i].Dispose();
                }
            }
            // Clearing the array makes a second call do nothing.
            this.componentBuffers = null;
        }
    }

    private void ApplyFilters(PixelFilterMap filters)
    {
        // Both loops run over the padded plane, e.g. a width of 100 with alignment 16 becomes 112,
        // and Fill is called once per alignment by header-size cell.
        int height = IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetHeight(), this.DecoderContext.GetFrame().GetHeaderSize());
        int width = IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetWidth(), this.DecoderContext.GetFrame().GetAlignment());
        ScanDescriptor scan = this.DecoderContext.GetScan();
        for (int i = 0; i < scan.ComponentIds.Length; i++)
        {
            int componentId = scan.ComponentIds[i];
            int componentIndex = this.FindComponentIndex(componentId);
            IList<short> samples = this.componentBuffers[componentIndex].GetValues();
            IShortBuffer filter = filters.GetFilter(componentId);
            int y = 0;
            while (y < height)
            {
                for (int x = 0; x < width; x += this.DecoderContext.GetFrame().GetAlignment())
                {
                    filter.Fill(samples, x, y);
                }
                y += this.DecoderContext.GetFrame().GetHeaderSize();
            }
        }
    }

    private void CopyToOutput(Rectangle bounds)
    {
        int stride = IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetWidth(), this.DecoderContext.GetFrame().GetAlignment());
        IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetHeight(), this.DecoderContext.GetFrame().GetHeaderSize());
        int componentCount = this.DecoderContext.GetFrame().GetEntries().Length;
        int bitDepth = this.DecoderContext.GetFrame().GetBitDepth();
        // For bit depths other than 8, samples are rescaled by 255 / maxValue; with 12 bits, 4095
        // becomes 255 and 2048 becomes 127 after integer division.
        int maxValue = (1 << bitDepth) - 1;
        int maxByte = 255;
        IList<byte> output = this.outputBuffer.GetValues();
        for (int i = 0; i < componentCount; i++)
        {
            IList<short> samples = this.componentBuffers[i].GetValues();
            // Source starts at the rectangle's corner in the padded plane and advances by the
            // padded stride per row, while output rows are packed with no padding.
            int source = bounds.Y * stride + bounds.X;
            // Starting at the component index and stepping by componentCount interleaves the
            // planes, so with three components the first plane fills bytes 0, 3, 6 and so on.
            int target = i;
            if (bitDepth == 8)
            {
                for (int y = 0; y < bounds.Height; y++)
                {
                    for (int x = 0; x < bounds.Width; x++)
                    {
                        short sample = samples[source + x];
                        // At 8 bits the sample is stored by a plain cast with no scaling.
                        output[target] = (byte)sample;
                        target += componentCount;
                    }
                    source += stride;
                }
                continue;
            }
            for (int y = 0; y < bounds.Height; y++)
            {
                for (int x = 0; x < bounds.Width; x++)
                {
                    short sample = samples[source + x];
                    output[target] = (byte)(sample * maxByte / maxValue);
                    target += componentCount;
                }
                source += stride;
            }
        }
    }

    private void DecodeScan()
    {
        if (this.DecoderContext.GetScan().ComponentIds.Length == 1)
        {
            this.DecodeSingleComponentScan();
        }
        else
        {
            this.DecodeInterleavedScan();
        }
    }

    private void UndoPrediction()
    {
        ScanDescriptor scan = this.DecoderContext.GetScan();
        int stride = IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetWidth(), this.DecoderContext.GetFrame().GetAlignment());
        int height = IntMath2.RoundUpToMultiple(this.DecoderContext.GetFrame().GetHeight(), this.DecoderContext.GetFrame().GetHeaderSize());
        for (int i = 0; i < scan.ComponentIds.Length; i++)
        {
            int componentId = scan.ComponentIds[i];
            int componentIndex = this.FindComponentIndex(componentId);
            PngHeader3 component = this.DecoderContext.GetFrame().GetEntries()[componentIndex];
            // Step between this component's samples: alignment 16 with GetPairHigh 2 gives stepX
            // 8, so only every eighth column is reconstructed.
            int stepX = this.DecoderContext.GetFrame().GetAlignment() / component.GetPairHigh();
            int stepY = this.DecoderContext.GetFrame().GetHeaderSize() / component.GetPairLow();
            IList<short> samples = this.componentBuffers[componentIndex].GetValues();
            int y = 0;
            while (y < height)
            {
                int rowStart = y * stride;
                // Samples are rebuilt in place in raster order, so the neighbours a predictor
                // reads already hold final values.
                int previousRowStart = rowStart - stepY * stride;
                for (int x = 0; x < stride; x += stepX)
                {
                    short sample = samples[rowStart + x];
                    short prediction;
                    if (x == 0 && y == 0)
                    {
                        // Shift binds looser than subtraction, so this is 1 << (bitDepth − 1), 128
                        // for 8-bit samples, because the first sample has no neighbours.
                        prediction = (short)(1 << this.DecoderContext.GetFrame().GetBitDepth() - 1);
                        samples[0] = (short)(sample + prediction);
                        continue;
                    }
                    // The first row predicts from the left and the first column from above,
                    // whatever the scan's predictor says.
                    LosslessPredictor predictor = (x > 0 && y == 0) ? LosslessPredictor.Left : (x == 0 && y > 0) ? LosslessPredictor.Above : (LosslessPredictor)scan.Predictor;
                    switch (predictor)
                    {
                        case LosslessPredictor.Left:
                            {
                                short left = samples[rowStart + x - stepX];
                                prediction = left;
                                break;
                            }
                        case LosslessPredictor.Above:
                            {
                                short above = samples[previousRowStart + x];
                                prediction = above;
                                break;
                            }
                        case LosslessPredictor.AboveLeft:
                            {
                                short aboveLeft = samples[previousRowStart + x - stepX];
                                prediction = aboveLeft;
                                break;
                            }
                        case LosslessPredictor.Planar:
                            {
                                short left = samples[rowStart + x - stepX];
                                short above = samples[previousRowStart + x];
                                short aboveLeft = samples[previousRowStart + x - stepX];
                                // Computed in int as left + above − aboveLeft, then cut back to
                                // short.
                                prediction = (short)(left + above - aboveLeft);
                                break;
                            }
                        case LosslessPredictor.LeftGradient:
                            {
                                short left = samples[rowStart + x - stepX];
                                short above = samples[previousRowStart + x];
                                short aboveLeft = samples[previousRowStart + x - stepX];
                                // The halving is an arithmetic shift, so -3 halves to -2.
                                prediction = (short)(left + ((above - aboveLeft) >> 1));
                                break;
                            }
                        case LosslessPredictor.AboveGradient:
                            {
                                short left = samples[rowStart + x - stepX];
                                short above = samples[previousRowStart + x];
                                short aboveLeft = samples[previousRowStart + x - stepX];
                                prediction = (short)(above + ((left - aboveLeft) >> 1));
                                break;
                            }
                        case LosslessPredictor.Average:
                            {
                                short left = samples[rowStart + x - stepX];
                                short above = samples[previousRowStart + x];
                                // C# integer division truncates toward zero, so left 3 and above 4
                                // predict 3.
                                prediction = (short)((left + above) / 2);
                                break;
                            }
                        default:
                            throw new NotSupportedException(ResourceStrings2.GetString(-923677123));
                    }
                    // The stored value is residual plus prediction, wrapped to 16 bits by the
                    // cast.
                    samples[rowStart + x] = (short)(sample + prediction);
                }
                y += stepY;
            }
        }
    }

    private void PrepareScan()
    {
        if (this.DecoderContext.GetScan().ComponentIds.Length == 1)
        {
            int componentIndex = this.FindComponentIndex(this.DecoderContext.GetScan().ComponentIds[0]);
            PngHeader3 component = this.DecoderContext.GetFrame().GetEntries()[componentIndex];
            // A single-component scan takes one block per MCU, and the line width comes from the
            // component's Revision.
            component.SetLength(1);
            component.SetBottom(1);
            component.SetTop(1);
            this.DecoderContext.SetMcusPerLine(component.Revision);
            this.DecoderContext.GetScan().SetMcuComponents(new int[] { componentIndex });
            this.DecoderContext.GetScan().SetMcuComponentCount(1);
        }
        else
        {
            // Interleaved scans use a ceiling division, e.g. width 100 with alignment 16 gives 7
            // MCUs per line.
            this.DecoderContext.SetMcusPerLine(IntMath2.CeilDivide(this.DecoderContext.GetFrame().GetWidth(), this.DecoderContext.GetFrame().GetAlignment()));
            this.DecoderContext.GetScan().SetMcuComponentCount(0);
            for (int i = 0; i < this.DecoderContext.GetScan().ComponentIds.Length; i++)
            {
                int componentId = this.DecoderContext.GetScan().ComponentIds[i];
                int componentIndex = this.FindComponentIndex(componentId);
                PngHeader3 component2 = this.DecoderContext.GetFrame().GetEntries()[componentIndex];
                // Each component appears GetPairHigh × GetPairLow times in the MCU list, so values
                // 2 and 2 add its index four times.
                component2.SetTop(component2.GetPairHigh() * component2.GetPairLow());
                component2.SetLength(component2.GetPairHigh());
                component2.SetBottom(component2.GetPairLow());
                int blocks = component2.GetTop();
                while (blocks-- > 0)
                {
                    int[] mcuComponents = this.DecoderContext.GetScan().GetMcuComponents();
                    ScanDescriptor scan = this.DecoderContext.GetScan();
                    int position = scan.GetMcuComponentCount();
                    scan.SetMcuComponentCount(position + 1);
                    mcuComponents[position] = componentIndex;
                }
            }
        }
        // Reset once the MCU layout is set, before DecodeScan reads the new scan.
        this.pixelReader.Reset();
    }

    private int FindComponentIndex(int componentId)
    {
        int index = -1;
        for (int i = 0; i < this.DecoderContext.GetFrame().GetEntries().Length; i++)
        {
            // Components are matched by GetBitDepth against the scan's id; the first match wins,
            // and no match throws FrameworkException.
            if (this.DecoderContext.GetFrame().GetEntries()[i].GetBitDepth() == componentId)
            {
                index = i;
                break;
            }
        }
        if (index < 0)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(string.Empty, new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923677280)));
        }
        return index;
    }

    private void SkipSegment()
    {
        int length;
        // The length word counts its own two bytes, so a length of 16 skips 14 more.
        this.DecoderContext.GetReader().ReadWord(out length);
        this.DecoderContext.GetReader().Skip(length - 2);
    }
}
