/*
 * Encodes a rectangle of 16-bit samples into a single Huffman-coded scan, written under a Sof3
 * frame header with predictor 7. Construction builds a shared DecoderState3 that holds the frame
 * header, the scan list, the Huffman table slots and the block counts, and gives each scan its own
 * memory stream, sink, bit writer and table builder. EncodeBlocks then works through one order:
 * optional prediction, MCU layout, a counting pass that builds Huffman tables, and a second pass
 * that writes tables, scan header and coded data into the scan's buffer. Only after that is the
 * buffer copied to the output writer's stream. Only one scan is accepted, so every per-scan list
 * holds a single entry.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed partial class JpegEncodingPipeline : DisposableObject
{
    /// <summary>
    /// Its width and height become the frame header dimensions, cast to ushort in Initialize.
    /// </summary>
    private readonly Rectangle bounds;
    private readonly CacheNode cache;
    /// <summary>
    /// One sample list per frame component, indexed by component index; ApplyPrediction rewrites
    /// these lists in place.
    /// </summary>
    private IList<short>[] channelData;
    /// <summary>
    /// Disposed by index in ReleaseManagedResources, looping over channelData's length.
    /// </summary>
    private TrackedResource[] channelResources;
    /// <summary>
    /// Shared with the table builders and the prediction selector, so layout values set here
    /// (Phase, Counter, Position, per-component sizes) drive their work too.
    /// </summary>
    private DecoderState3 state;
    /// <summary>
    /// The four per-scan lists are kept index-aligned: entry i of each belongs to scan i, and each
    /// writer wraps the sink at the same index.
    /// </summary>
    private List<HuffmanTableBuilder> tableBuilders = new List<HuffmanTableBuilder>();
    private List<ByteSink> scanSinks = new List<ByteSink>();
    private List<StreamContainer> scanStreams = new List<StreamContainer>();
    private List<BitWriter7> scanWriters = new List<BitWriter7>();

    public JpegEncodingPipeline(Rectangle bounds, JpegSettings settings, ByteSink output, CacheNode cache)
    {
      this.bounds = bounds;
      this.cache = cache;
      // Derives the frame header and the scan list from the settings' color mode.
      this.Initialize(settings);
      this.AllocateChannels();
      // The caller's output is kept as the state's options writer, and CopyScansToOutput appends
      // the finished scan buffers to its stream.
      this.state.SetOptions(new BitWriter7(output));
    }

    public JpegEncodingPipeline(Rectangle bounds, JpegSettings settings, PaletteRecord header, List<ScanDescriptor> scans, ByteSink output, CacheNode cache)
    {
      this.bounds = bounds;
      this.cache = cache;
      // Caller-supplied header and scans skip the color-mode choice, but they still go through the
      // one-scan check.
      this.Initialize(settings, header, scans);
      this.AllocateChannels();
      this.state.SetOptions(new BitWriter7(output));
    }

    public DecoderState3 GetContext() => this.state;

    public IList<short>[] GetChannelData() => this.channelData;

    public Rectangle GetBounds() => this.bounds;

    internal void EncodeBlocks(ByteSink output)
    {
      // Only scan 0 is encoded, which matches Initialize's limit of one scan.
      this.state.CurrentIndex = 0;
      ScanDescriptor scan = this.state.GetItems()[this.state.CurrentIndex];
      // With several components the scan is interleaved and goes through MCU block collection;
      // with one component each sample is written directly as a DC coefficient.
      bool flag = scan.ComponentIndices.Length > 1;
      if (flag)
        this.ApplyPrediction(new LiftingSchemeSelector(this.state));
      PixelBuffer8<short>[] buffers = this.CreateChannelBuffers();
      IList<short>[] collectionArray = new IList<short>[buffers.Length];
      for (int index = 0; index < collectionArray.Length; ++index)
        collectionArray[index] = buffers[index].GetData();
      // Must run before the counting pass, because CollectBlock reads the Phase count and the
      // per-component Length and Bottom values set there.
      this.PrepareScanLayout();
      // First pass: histograms over every sample yield the tables, which replace the null slots
      // made by ResetHuffmanTables, keyed by TableId.
      HuffmanTable2[] tables = this.BuildHuffmanTables(collectionArray);
      foreach (HuffmanTable2 table in tables)
        this.state.GetCodes()[table.TableId] = table;
      BitWriter7 writer = this.scanWriters[this.state.CurrentIndex];
      // Full and TablesOnly modes emit the table definitions, one call per table, into the scan
      // buffer ahead of any scan header.
      if (this.state.GetPalette().GetHeader() == EncodeMode2.Full || this.state.GetPalette().GetHeader() == EncodeMode2.TablesOnly)
      {
        foreach (HuffmanTable2 table in tables)
          HuffmanTable2.WriteTables(writer.GetStream(), new HuffmanTable2[1]{ table });
      }
      // Full and DataOnly modes write the scan header and coded data; TablesOnly stops after the
      // tables.
      if (this.state.GetPalette().GetHeader() == EncodeMode2.Full || this.state.GetPalette().GetHeader() == EncodeMode2.DataOnly)
      {
        HuffmanTableBuilder builder = this.tableBuilders[this.state.CurrentIndex];
        // Codes are assigned from the histograms gathered in BuildHuffmanTables before any
        // coefficient is written.
        builder.AssignCodes();
        ScanDescriptor.WriteScanHeader(this.scanSinks[this.state.CurrentIndex], this.GetContext().GetHeader(), scan);
        if (flag)
        {
          // MCU rows and columns: the height is split by HeaderSize and the width by Alignment,
          // rounding up. For example, height 5 with HeaderSize 1 gives 5 rows, and width 7 with
          // Alignment 2 gives 4 columns.
          int num1 = IntMath2.CeilDivide(this.state.GetHeader().GetHeight(), this.state.GetHeader().GetHeaderSize());
          int num2 = IntMath2.CeilDivide(this.state.GetHeader().GetWidth(), this.state.GetHeader().GetAlignment());
          // The provided array may be longer than needed, which is why CollectBlock's count is
          // passed along with the block.
          IArrayProvider<short> provider = ArrayFactory3<short>.Create(ArraySizeMode.ExactOrGreaterSize);
          for (int index1 = 0; index1 < num1; ++index1)
          {
            for (int index2 = 0; index2 < num2; ++index2)
            {
              short[] block = this.CollectBlock(index2, index1, collectionArray, provider, out int count);
              // This traversal mirrors the counting pass exactly, so every value written here was
              // already counted into the tables.
              builder.WriteCoefficients(block, count);
            }
          }
        }
        else
        {
          // Single-component path: samples go out in list order, one DC coefficient each.
          foreach (short sample in collectionArray[0])
            builder.WriteDcCoefficient(sample);
        }
        // Must run before CopyScansToOutput reads the scan buffer.
        builder.FlushBits();
      }
      // Buffers are disposed in every header mode, including TablesOnly.
      foreach (IDisposable disposable in buffers)
        disposable.Dispose();
      this.CopyScansToOutput();
    }

    internal void Initialize(JpegSettings settings)
    {
      // The settings object may itself be a NodeGroup, whose children can replace the default
      // YCbCr component definitions.
      NodeGroup group = (object) settings as NodeGroup;
      ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode colorMode = settings.GetColorMode();
      // RGB with an output filter is encoded as YCbCr.
      if (colorMode == ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.Rgb && settings.GetOutputFilter() != null)
        colorMode = ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr;
      List<ScanDescriptor> components;
      PaletteRecord sof0;
      switch (colorMode)
      {
        case ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.Rgb:
          sof0 = new PaletteRecord(MarkerCode2.Sof3, JpegEncodingPipeline.CreateRgbComponents());
          components = JpegEncodingPipeline.CreateRgbScans();
          break;
        case ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr:
          // Custom components from the settings are used only in this YCbCr case, and only when
          // the group and its children are both non-null.
          sof0 = group == null || group.GetChildren() == null ? new PaletteRecord(MarkerCode2.Sof3, JpegEncodingPipeline.CreateYCbCrComponents()) : new PaletteRecord(MarkerCode2.Sof3, group.GetChildren());
          components = JpegEncodingPipeline.CreateYCbCrScans();
          break;
        case ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.Cmyk:
        case ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.Ycck:
          sof0 = new PaletteRecord(MarkerCode2.Sof3, JpegEncodingPipeline.CreateCmykComponents());
          components = JpegEncodingPipeline.CreateCmykScans();
          break;
        case ZenviNor.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale:
          sof0 = new PaletteRecord(MarkerCode2.Sof3, JpegEncodingPipeline.CreateGrayscaleComponents());
          components = JpegEncodingPipeline.CreateGrayscaleScans();
          break;
        default:
          // Any other color mode is rejected before any state is built.
          throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923677035));
      }
      this.Initialize(settings, sof0, components);
    }

    internal void Initialize(JpegSettings settings, PaletteRecord header, List<ScanDescriptor> scans)
    {
      this.state = new DecoderState3();
      // Settings are wrapped in a NodeGroup unless they already are one; its bit depth feeds the
      // frame header below.
      this.state.SetPalette((object) settings is NodeGroup ? (object) settings as NodeGroup : new NodeGroup(settings));
      this.state.SetHeader(header);
      this.state.SetItems(scans);
      // More than one scan is refused before any streams or builders exist.
      if (this.state.GetItems().Count > 1)
        throw new NotSupportedException(ResourceStrings2.GetString(-923677171));
      this.ResetHuffmanTables();
      this.CreateScanStreams(this.state.GetItems().Count);
      for (int index = 0; index < this.state.GetItems().Count; ++index)
      {
        BitWriter7 writer = this.scanWriters[index];
        // Each table builder writes through the bit writer of its own scan.
        this.tableBuilders.Add(new HuffmanTableBuilder(this.state, writer));
      }
      this.state.GetHeader().SetBitDepth(this.state.GetPalette().GetBitDepth());
      this.state.GetHeader().SetWidth((ushort) this.bounds.Width);
      this.state.GetHeader().SetHeight((ushort) this.bounds.Height);
      // Alignment and HeaderSize become the largest PairHigh and PairLow values among the
      // components, starting from the values already in the header. For example, PairHigh values
      // 2, 1, 1 give Alignment 2.
      foreach (PngHeader3 component in this.state.GetHeader().GetEntries())
      {
        if ((int) this.state.GetHeader().GetAlignment() < (int) component.GetPairHigh())
          this.state.GetHeader().SetAlignment(component.GetPairHigh());
        if ((int) this.state.GetHeader().GetHeaderSize() < (int) component.GetPairLow())
          this.state.GetHeader().SetHeaderSize(component.GetPairLow());
      }
      // With several components, Counter and Position are the width and height rounded up to whole
      // MCUs (width 7 with Alignment 2 gives 8). A single component uses the exact size.
      // ApplyPrediction and CollectBlock index the channels with these padded extents.
      if (this.state.GetHeader().GetEntries().Length > 1)
      {
        this.state.SetCounter(IntMath2.RoundUpToMultiple(this.state.GetHeader().GetWidth(), this.state.GetHeader().GetAlignment()));
        this.state.SetPosition(IntMath2.RoundUpToMultiple(this.state.GetHeader().GetHeight(), this.state.GetHeader().GetHeaderSize()));
      }
      else
      {
        this.state.SetCounter(this.state.GetHeader().GetWidth());
        this.state.SetPosition(this.state.GetHeader().GetHeight());
      }
    }

    protected override void ReleaseManagedResources()
    {
      // Per-scan sinks and streams are disposed only if they are not already disposed; writers and
      // builders are only dropped from their lists.
      for (int index = 0; index < this.state.GetItems().Count; ++index)
      {
        ByteSink sink = this.scanSinks[index];
        if (sink != null && !sink.Disposed)
          sink.Dispose();
        StreamContainer streamContainer = this.scanStreams[index];
        if (streamContainer != null && !streamContainer.Disposed)
          streamContainer.Dispose();
      }
      int length = this.channelData.GetLength(0);
      for (int index = 0; index < length; ++index)
      {
        this.channelData[index] = (IList<short>) null;
        this.channelResources[index].Dispose();
        this.channelResources[index] = (TrackedResource) null;
      }
      this.scanWriters.Clear();
      this.scanSinks.Clear();
      this.scanStreams.Clear();
      this.tableBuilders.Clear();
      // Once everything is nulled, the instance holds no state and can't encode again.
      this.scanWriters = (List<BitWriter7>) null;
      this.scanStreams = (List<StreamContainer>) null;
      this.scanSinks = (List<ByteSink>) null;
      this.channelData = (IList<short>[]) null;
      this.channelResources = (TrackedResource[]) null;
      this.state = (DecoderState3) null;
      this.tableBuilders = (List<HuffmanTableBuilder>) null;
      base.ReleaseManagedResources();
    }

    private static List<ScanDescriptor> CreateGrayscaleScans()
    {
      // One scan over component 0; new int[1] holds that single index 0.
      ScanDescriptor scan = new ScanDescriptor();
      scan.PointTransform = (byte) 0;
      scan.ComponentIndices = new int[1];
      scan.Predictor = (byte) 7;
      return new List<ScanDescriptor>()
      {
        scan
      };
    }

    private static List<ScanDescriptor> CreateYCbCrScans()
    {
      ScanDescriptor scan = new ScanDescriptor();
      scan.PointTransform = (byte) 0;
      // All three components are interleaved in one scan, so EncodeBlocks takes the
      // block-collection path.
      scan.ComponentIndices = new int[3]{ 0, 1, 2 };
      scan.Predictor = (byte) 7;
      return new List<ScanDescriptor>() { scan };
    }

    private static List<ScanDescriptor> CreateRgbScans()
    {
      ScanDescriptor scan = new ScanDescriptor();
      scan.PointTransform = (byte) 0;
      scan.ComponentIndices = new int[3]{ 0, 1, 2 };
      scan.Predictor = (byte) 7;
      return new List<ScanDescriptor>() { scan };
    }

    private static PngHeader3[] CreateGrayscaleComponents()
    {
      // A single component; the RGB, YCbCr and CMYK tables below repeat this entry, changing only
      // the first argument (counting from 1) and the fifth (counting from 0).
      return new PngHeader3[1]
      {
        new PngHeader3((byte) 1, (byte) 1, (byte) 1, (byte) 0, (byte) 0, (byte) 0)
      };
    }

    private static PngHeader3[] CreateYCbCrComponents()
    {
      return new PngHeader3[3]
      {
        new PngHeader3((byte) 1, (byte) 1, (byte) 1, (byte) 0, (byte) 0, (byte) 0),
        new PngHeader3((byte) 2, (byte) 1, (byte) 1, (byte) 0, (byte) 1, (byte) 0),
        new PngHeader3((byte) 3, (byte) 1, (byte) 1, (byte) 0, (byte) 2, (byte) 0)
      };
    }

    private static PngHeader3[] CreateRgbComponents()
    {
      // Identical to the YCbCr component table.
      return new PngHeader3[3]
      {
        new PngHeader3((byte) 1, (byte) 1, (byte) 1, (byte) 0, (byte) 0, (byte) 0),
        new PngHeader3((byte) 2, (byte) 1, (byte) 1, (byte) 0, (byte) 1, (byte) 0),
        new PngHeader3((byte) 3, (byte) 1, (byte) 1, (byte) 0, (byte) 2, (byte) 0)
      };
    }

    private static PngHeader3[] CreateCmykComponents()
    {
      return new PngHeader3[4]
      {
        new PngHeader3((byte) 1, (byte) 1, (byte) 1, (byte) 0, (byte) 0, (byte) 0),
        new PngHeader3((byte) 2, (byte) 1, (byte) 1, (byte) 0, (byte) 1, (byte) 0),
        new PngHeader3((byte) 3, (byte) 1, (byte) 1, (byte) 0, (byte) 2, (byte) 0),
        new PngHeader3((byte) 4, (byte) 1, (byte) 1, (byte) 0, (byte) 3, (byte) 0)
      };
    }

    private void CopyScansToOutput()
    {
      // Scan buffers are appended in scan order to the stream of the writer passed to the
      // constructor.
      ByteSink output = this.state.GetOptions().GetStream();
      for (int index = 0; index < this.state.GetItems().Count; ++index)
      {
        System.IO.Stream stream = this.scanSinks[index].Stream;
        // Writing left the position at the end; without rewinding, nothing would be copied.
        stream.Position = 0L;
        StreamHelper.CopyStreamTo(stream, output);
      }
    }

    /// <summary>
    /// Gathers one MCU at (column, row). For each scan component in order, it copies a
    /// Bottom-by-Length rectangle of samples, so the total filled equals Phase, which is returned
    /// as count. Each component's row stride scales the padded width by PairHigh/Alignment.
    /// Example: Counter 8, Alignment 2 and a component with PairHigh 2, Length 2 and Bottom 2 give
    /// rowStride 8; at column 1, row 0 the reads are indices 2, 3, then 10, 11.
    /// </summary>
    private short[] CollectBlock(int column, int row, IList<short>[] channels, IArrayProvider<short> provider, out int count)
    {
      count = this.state.GetPhase();
      ScanDescriptor scan = this.state.GetItems()[this.state.CurrentIndex];
      int stride = this.state.GetCounter();
      short[] shortArray = provider.ReadArray(count);
      int index1 = 0;
      for (int index2 = 0; index2 < scan.ComponentIndices.Length; ++index2)
      {
        int index3 = scan.ComponentIndices[index2];
        PngHeader3 component = this.state.GetHeader().GetEntries()[index3];
        int num1 = column * (int) component.GetLength();
        int rowStride = stride * (int) component.GetPairHigh() / (int) this.state.GetHeader().GetAlignment();
        int num2 = row * (int) component.GetBottom() * rowStride + num1;
        for (int index4 = 0; index4 < (int) component.GetBottom(); ++index4)
        {
          for (int index5 = 0; index5 < (int) component.GetLength(); ++index5)
            shortArray[index1++] = channels[index3][num2 + index5];
          num2 += rowStride;
        }
      }
      return shortArray;
    }

    private void ApplyPrediction(LiftingSchemeSelector selector)
    {
      ScanDescriptor scan = this.state.GetItems()[this.state.CurrentIndex];
      for (int index1 = 0; index1 < scan.ComponentIndices.Length; ++index1)
      {
        int index2 = scan.ComponentIndices[index1];
        PngHeader3 component = this.state.GetHeader().GetEntries()[index2];
        IList<short> channel = this.channelData[index2];
        // The fill strategy is chosen per component from its bit depth.
        IShortBufferWriter writer = selector.GetStrategy(component.GetBitDepth());
        // Steps over the padded Counter-by-Position area in MCU-sized strides. For example,
        // Counter 8 with Alignment 2 visits x = 0, 2, 4, 6.
        for (int index3 = 0; index3 < this.state.GetPosition(); index3 += (int) this.state.GetHeader().GetHeaderSize())
        {
          for (int index4 = 0; index4 < this.state.GetCounter(); index4 += (int) this.state.GetHeader().GetAlignment())
            writer.FillRange(channel, index4, index3);
        }
      }
    }

    private void PrepareScanLayout()
    {
      ScanDescriptor scan = this.state.GetItems()[this.state.CurrentIndex];
      // Single component: each sample is its own block, so Padding and Stride are the full width
      // and height, the block is 1 by 1, and Phase is 1.
      if (scan.ComponentIndices.Length == 1)
      {
        this.state.GetHeader().SetPadding(this.state.GetHeader().GetWidth());
        this.state.SetStride(this.state.GetHeader().GetHeight());
        this.state.GetHeader().GetEntries()[scan.ComponentIndices[0]].SetLength((byte) 1);
        this.state.GetHeader().GetEntries()[scan.ComponentIndices[0]].SetBottom((byte) 1);
        scan.SetComponentOrder(new int[1]);
        scan.GetComponentOrder()[0] = scan.ComponentIndices[0];
        this.state.SetPhase(1);
      }
      else
      {
        // Interleaved: Padding and Stride are the MCU column and row counts, and Phase counts the
        // blocks in one MCU.
        this.state.GetHeader().SetPadding(IntMath2.CeilDivide(this.state.GetHeader().GetWidth(), this.state.GetHeader().GetAlignment()));
        this.state.SetStride(IntMath2.CeilDivide(this.state.GetHeader().GetHeight(), this.state.GetHeader().GetHeaderSize()));
        this.state.SetPhase(0);
        for (int index1 = 0; index1 < scan.ComponentIndices.Length; ++index1)
        {
          PngHeader3 component = this.state.GetHeader().GetEntries()[scan.ComponentIndices[index1]];
          // Each component's block size takes its sampling pair, and Top is their product, which
          // is the number of entries it adds to the component order.
          component.SetLength(component.GetPairHigh());
          component.SetBottom(component.GetPairLow());
          component.SetTop(component.GetBottom() * component.GetLength());
          // Appends Top copies of this component's index. The scan's ComponentOrder array must
          // already hold at least the final Phase entries. Example: three components that are each
          // 1 by 1 give order {0, 1, 2} and Phase 3.
          for (int index2 = (int) component.GetTop(); index2-- > 0; )
          {
            int[] order = scan.GetComponentOrder();
            int phase = this.state.GetPhase();
            this.state.SetPhase(phase + 1);
            order[phase] = scan.ComponentIndices[index1];
          }
        }
      }
    }

    private HuffmanTable2[] BuildHuffmanTables(IList<short>[] channels)
    {
      HuffmanTableBuilder builder = this.tableBuilders[this.state.CurrentIndex];
      // Histograms are allocated fresh before counting, for the current scan's builder only.
      builder.AllocateHistograms();
      if (this.state.GetCurrentItem().ComponentIndices.Length > 1)
      {
        int num1 = IntMath2.CeilDivide(this.state.GetHeader().GetHeight(), this.state.GetHeader().GetHeaderSize());
        int num2 = IntMath2.CeilDivide(this.state.GetHeader().GetWidth(), this.state.GetHeader().GetAlignment());
        IArrayProvider<short> provider = ArrayFactory3<short>.Create(ArraySizeMode.ExactOrGreaterSize);
        for (int index1 = 0; index1 < num1; ++index1)
        {
          for (int index2 = 0; index2 < num2; ++index2)
          {
            short[] shortArray = this.CollectBlock(index2, index1, channels, provider, out int _);
            builder.CountCoefficients(shortArray);
          }
        }
      }
      else
      {
        foreach (short sample in channels[0])
          builder.CountDcCoefficient(sample);
      }
      // The tables are built from the histograms just filled.
      return builder.BuildCodes();
    }

    private void ResetHuffmanTables()
    {
      // Four slots, 0 to 3, start as null; built tables overwrite them by TableId in EncodeBlocks.
      this.state.SetCodes(new Dictionary<byte, HuffmanTable2>());
      this.state.GetCodes()[(byte) 0] = (HuffmanTable2) null;
      this.state.GetCodes()[(byte) 1] = (HuffmanTable2) null;
      this.state.GetCodes()[(byte) 2] = (HuffmanTable2) null;
      this.state.GetCodes()[(byte) 3] = (HuffmanTable2) null;
    }

    private void CreateScanStreams(int count)
    {
      for (int index = 0; index < count; ++index)
      {
        // Each scan gets its own fresh stream, and the writer chain over it is writer, then sink,
        // then stream, added at the same index in all three lists.
        StreamContainer streamContainer = StreamCache.CreateStream(0L);
        this.scanStreams.Add(streamContainer);
        ByteSink sink = new ByteSink(streamContainer.Stream);
        this.scanSinks.Add(sink);
        BitWriter7 writer = new BitWriter7(sink);
        this.scanWriters.Add(writer);
      }
    }
}
