/*
 * Encodes an image into a JPEG stream strip by strip, as baseline, 12-bit extended sequential or
 * progressive scans. The constructor builds the shared EncoderState (frame header, quantization
 * and Huffman tables, scan list) and gives each scan its own memory stream, bit writer, Huffman
 * encoder, block processor and progress record. The caller then drives three phases over the
 * per-channel strip buffers returned by GetCoefficients. In QuantTables, TryBuildTables writes the
 * DQT segments and the frame header. In HuffmanTables, ProcessScans may gather symbol statistics
 * and then restart the strips. In Encoding, ProcessScans writes each scan to its own stream, and
 * WriteToFile appends those streams to the output in scan order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;
using SelneNo.Multithreading;

/// <summary>
/// Represents the model for jpeg encoding via baseline and progressive algorithms.
/// </summary>
internal sealed partial class JpegEncoder2 : DisposableObject, IPartialRowLoader, IBoundedRawDataLoader, IPartialRawDataLoader
{
  /// <summary>
  /// One block processor per scan, added in InitBitmapData in scan order and indexed by
  /// EncoderState.ScanIndex like the other per-scan lists.
  /// </summary>
  private readonly List<JpegBlockDecoder> mcuProcessors = new List<JpegBlockDecoder>();
  /// <summary>
  /// One Huffman encoder per scan: JpegHuffmanEncoder for sequential frames and
  /// ProgressiveScanEncoder for progressive ones, each bound to the bit writer of the same index.
  /// </summary>
  private List<HuffmanEncoderBase> huffmanCodecs = new List<HuffmanEncoderBase>();
  /// <summary>
  /// Height of one strip in 8-pixel block rows, equal to Vmax times mcuLineCount, so 2 for the 2x2
  /// YCbCr layout and 1 for the others; strip buffers and progress steps are sized from it.
  /// </summary>
  private readonly int blockRowCount = 1;
  /// <summary>
  /// MCU rows handled per call of ProcessScans; the constructor keeps it at 1.
  /// </summary>
  private readonly int mcuLineCount = 1;
  /// <summary>
  /// The three lists below are parallel: index i holds scan i's MemoryStream container, the
  /// big-endian writer over it and the bit writer over that writer, created together in
  /// CreateScanStreams.
  /// </summary>
  private List<BigEndianStreamWriter> scanWriters = new List<BigEndianStreamWriter>();
  private List<StreamContainer> scanStreams = new List<StreamContainer>();
  private List<BitStreamWriter> bitWriters = new List<BitStreamWriter>();
  /// <summary>
  /// Per-scan read position and computed Huffman tables; ProcessScans and
  /// CalculateOptimalHuffmanTable both advance it.
  /// </summary>
  private List<MeltaTragress> meltaTragress = new List<MeltaTragress>();
  /// <summary>
  /// Pool of arrays of 64-short blocks, asked for exactly the per-MCU block count that PrepareScan
  /// stores in the state.
  /// </summary>
  private readonly PooledBuffer<short[]> blockPool = BufferSource<short[]>.Create(CoordinateMode.ExactSize, new ResultProvider<short[]>(() => new short[64]));
  /// <summary>
  /// Sample pool that may hand back arrays longer than requested, so code reading them relies on
  /// the requested count, not the array length.
  /// </summary>
  private readonly PooledBuffer<short> samplePool = BufferSource<short>.Create(CoordinateMode.ExactOrGreaterSize);
  private Rectangle bounds;
  /// <summary>
  /// When true, PrepareScan computes Huffman tables from the image during the HuffmanTables phase;
  /// InitBitmapData leaves it false only for 8-bit baseline grayscale and YCbCr, which get fixed
  /// tables.
  /// </summary>
  private bool lowPrecisionMode;
  private JpegOptions imageOptions;
  private EncoderState encoderState;
  /// <summary>
  /// MCU rows in the image, ceil(Y / (Vmax * 8)); with Y = 100 and Vmax = 2 this is 7.
  /// </summary>
  private int totalMcuRows;
  /// <summary>
  /// Created on the first call to CalcCustomQuantConfiguration and kept so that samples from every
  /// strip build up in one optimizer.
  /// </summary>
  private RdEncoder tablesBuilder;
  /// <summary>
  /// Sample offset of the current strip, subtracted in TransferImageDataToBuffer so absolute block
  /// rows map into the strip buffer.
  /// </summary>
  private int tableFeedOffset;
  /// <summary>
  /// Block rows already fed to the quantization optimizer; optimization runs once this reaches the
  /// padded row count.
  /// </summary>
  private int tableFeedCount;
  /// <summary>
  /// Set after a full pass in the Encoding phase so that later strips skip table preparation,
  /// encoder flushing and the scan header.
  /// </summary>
  private bool scanHeadersWritten;
  /// <summary>
  /// Drives the QuantTables, HuffmanTables and Encoding stages; TryBuildTables and ProcessScans
  /// move it forward.
  /// </summary>
  private EncodePhase phase;
  /// <summary>
  /// One sample array per channel, each holding a single strip of blockRowCount block rows across
  /// the padded width.
  /// </summary>
  private short[][] coeffBuffers;
  private bool complete;
  private bool loadingComplete;

  /// <summary>
  /// InitBitmapData must run first because it creates the EncoderState that the strip sizes are
  /// read from. Each channel buffer holds blockRowCount * blocksPerRow * 64 shorts. For width 100
  /// with Hmax 2, the padded width is 112, giving 14 blocks; with Vmax 2 that is 2 * 14 * 64 = 1792
  /// shorts, or 16 rows of 112 samples.
  /// </summary>
  public JpegEncoder2(Rectangle bounds, JpegOptions options, BigEndianStreamWriter stream, PixelDataFormat dataFormat)
  {
    this.bounds = bounds;
    this.InitBitmapData(options, null);

    this.InitCoeffBuffers(new short[dataFormat.ChannelsCount][]);

    // Reassigned here and not only in the field initializer so that blockRowCount on the next line
    // is derived from the final value.
    this.mcuLineCount = 1;
    this.blockRowCount = this.encoderState.GetColorMap().Vmax * this.mcuLineCount;

    int bufferSize = this.blockRowCount * this.GetFrameContext().GetBlockSize() * 64;

    try
    {
      for (int i = 0; i < dataFormat.ChannelsCount; i++)
      {
        this.GetCoefficients()[i] = new short[bufferSize];
      }
    }
    catch (OutOfMemoryException e)
    {
      // A failed allocation is rethrown as a FrameworkException with the OutOfMemoryException kept
      // as its inner exception.
      throw new FrameworkException(StringDecoder.DecodeString(312991636), e);
    }

    // The caller's stream becomes the main output: DQT and frame header segments are written to it
    // directly, and scan streams are appended to it at the end.
    this.encoderState.SetContext(new BitStreamWriter(stream));
  }

  public EncodePhase GetPhase()
  {
    return this.phase;
  }

  public void SetPhase(EncodePhase value)
  {
    this.phase = value;
  }

  public int GetBlockWidth()
  {
    return this.blockRowCount;
  }

  public EncoderState GetFrameContext()
  {
    return this.encoderState;
  }

  public bool HasRdOptSettings()
  {
    return this.imageOptions.RdOptSettings != null;
  }

  public bool IsLowPrecisionMode()
  {
    return this.lowPrecisionMode;
  }

  public short[][] GetCoefficients()
  {
    return this.coeffBuffers;
  }

  /// <summary>
  /// Gets processing options
  /// </summary>
  public JpegOptions GetOptions()
  {
    return this.imageOptions;
  }

  public bool IsFinished()
  {
    return this.complete;
  }

  /// <summary>
  /// Returns 1, plus 1 when RD optimization settings are present, plus 1 when Huffman tables are
  /// computed from the image; a progressive frame with RD settings gives 3.
  /// </summary>
  public int GetRowCount()
  {
    return 1 + (this.HasRdOptSettings() ? 1 : 0) + (this.IsLowPrecisionMode() ? 1 : 0);
  }

  public bool IsLoadingComplete()
  {
    return this.loadingComplete;
  }

  public void SetLoadingComplete(bool value)
  {
    this.loadingComplete = value;
  }

  public Rectangle GetRawBounds()
  {
    return this.bounds;
  }

  /// <summary>
  /// <para>Request writing target part of image data into buffer.</para>
  /// </summary>
  /// <param name="rectangle">Area of image data (pixels) used for reading of loaded data.</param>
  /// <param name="pixelLines">Pixels to be written into buffer.</param>
  /// <param name="startPoint">X and Y coordinates of first reading pixel.</param>
  /// <param name="endPoint">X and Y coordinates of last reading pixel.</param>
  public void Process(Rectangle rectangle, byte[] pixelLines, Point startPoint, Point endPoint)
  {
    throw new NotSupportedException();
  }

  /// <summary>
  /// <para>Request writing target part of image data into buffer.</para>
  /// </summary>
  /// <param name="rectangle">Area of image data (pixels) used for reading of loaded data.</param>
  /// <param name="pixelLines">Pixels to be written into buffer.</param>
  /// <param name="startPoint">X and Y coordinates of first reading pixel.</param>
  /// <param name="endPoint">X and Y coordinates of last reading pixel.</param>
  /// <param name="loadOptions">The load options.</param>
  public void Process(Rectangle rectangle, byte[] pixelLines, Point startPoint, Point endPoint, LoadOptions loadOptions)
  {
    throw new NotSupportedException();
  }

  /// <summary>
  /// Handles one strip for every scan and is called once per strip. Before tables exist it returns
  /// immediately. In HuffmanTables phase it only gathers statistics, through PrepareScan, unless
  /// fixed tables let it switch to Encoding at once. When scan 0 reaches the last block row, a
  /// statistics pass resets all progress and switches to Encoding, so strips are read again from
  /// the top; an encoding pass writes the output.
  /// </summary>
  public void ProcessScans()
  {
    if (this.GetPhase() == EncodePhase.QuantTables)
    {
      return;
    }

    EncoderState state = this.encoderState;
    // Counts block rows of the unpadded height: Y = 100 gives ceil(100 / 8) = 13, while the padded
    // row count for Vmax 2 is 14.
    int totalBlockRows = IntMath.CeilDivide(state.GetColorMap().Y, 8);
    List<MeltaTragress> progressList = this.meltaTragress;
    state.ScanIndex = 0;
    while (state.ScanIndex < state.GetItems().Count)
    {
      // Runs before any per-scan work, because it rewrites the shared MCU geometry for this scan
      // and may change the phase.
      this.PrepareScan();
      if (this.GetPhase() == EncodePhase.Encoding)
      {
        JpegScan scan = state.GetItems()[state.ScanIndex];
        JpegBlockDecoder decoder = this.mcuProcessors[state.ScanIndex];
        HuffmanEncoderBase encoder = this.huffmanCodecs[state.ScanIndex];
        // Only the first strip of an encoding pass prepares tables, flushes the encoder and writes
        // the scan header into the scan's own stream.
        if (!this.scanHeadersWritten)
        {
          decoder.PrepareTables();
          encoder.Flush();
          JpegScan.WriteScanHeader(this.scanWriters[state.ScanIndex], this.GetFrameContext().GetColorMap(), this.GetFrameContext().GetItems()[state.ScanIndex]);
        }

        MeltaTragress progress = progressList[state.ScanIndex];
        // Clamps the last strip: with 7 MCU rows and mcuLine already 6, only 1 line remains
        // instead of mcuLineCount.
        int lines = progress.mcuLine + this.mcuLineCount > this.totalMcuRows
          ? this.totalMcuRows - progress.mcuLine
          : this.mcuLineCount;
        // Same clamp in block rows: with 13 block rows, blockRow 12 and blockRowCount 2, only 1
        // row is taken.
        int blockRows = progress.blockRow + this.blockRowCount > totalBlockRows
          ? totalBlockRows - progress.blockRow
          : this.blockRowCount;

        // we cannot process single components of progressive scans by block rows
        bool byMcuLine = scan.Components.Length > 1;
        // A single-component scan of a subsampled component covers more image rows per block row,
        // so it advances by MCU line. With Y = 100 and Vmax 2, the padded rows are 14 and Cb's
        // HeightInBlocks is 7; 14 / 7 = 2, so Cb goes by MCU line. Luma's HeightInBlocks is 13,
        // and 14 / 13 = 1 keeps it on block rows.
        if (!byMcuLine && state.GetColorMap().IsProgressive)
        {
          ComponentInfo componentInfo = state.GetColorMap().ComponentInfos[scan.Components[0]];
          if (state.GetRowCount() / componentInfo.HeightInBlocks > 1)
          {
            byMcuLine = true;
          }
        }

        // The loop index counts MCU rows or block rows depending on the choice above, and
        // CollectMcuBlocks converts either kind into sample offsets.
        int first = byMcuLine ? progress.mcuLine : progress.blockRow;
        int last = byMcuLine ? first + lines : first + blockRows;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int mcusInRow = state.GetColorMap().McusInRow;
        for (int mcuRow = first; mcuRow < last; mcuRow++)
        {
          // Checked once per row, so an interrupt stops the strip between rows and leaves the
          // progress record not advanced.
          if (monitor != null && monitor.IsInterrupted)
          {
            throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
          }

          for (int mcuCol = 0; mcuCol < mcusInRow; mcuCol++)
          {
            // Each MCU goes through block gathering, the scan's block processor and then its
            // Huffman encoder, which writes to the scan's bit writer.
            short[][] blocks = this.CollectMcuBlocks(mcuCol, mcuRow);
            short[][] processed = decoder.ProcessBlocks(blocks);
            encoder.EncodeBlocks(processed);
          }
        }

        // The offset advances by a full strip of samples, blockRows * blocksPerRow * 64, whatever
        // the row unit. This keeps the next strip's absolute indices mapped onto the start of the
        // reused buffer: 2 * 14 * 64 = 1792 per strip in the example above.
        progress.sampleOffset += blockRows * this.GetFrameContext().GetBlockSize() * 64;
        progress.mcuLine += lines;
        progress.blockRow += blockRows;
        // After the last block row, the encoder is reset so that its pending state is finished for
        // this scan.
        if (progress.blockRow == totalBlockRows)
        {
          encoder.Reset();
        }
      }

      // Scans are stepped even outside the Encoding phase, so PrepareScan still runs for every
      // scan of every strip.
      state.ScanIndex++;
    }

    this.scanHeadersWritten = this.GetPhase() == EncodePhase.Encoding;
    // Completion is judged by scan 0 alone; all scans advance by the same block rows per strip, so
    // they finish on the same call.
    if (progressList[0].blockRow == totalBlockRows)
    {
      if (this.GetPhase() == EncodePhase.HuffmanTables)
      {
        // Clearing offsets and row counters, while keeping each record's computed tables, makes
        // the encoding pass read the next strips as the top of the image.
        this.meltaTragress.ForEach(p => p.Reset());
        this.SetPhase(EncodePhase.Encoding);
        return;
      }

      // Only an encoding pass reaches the file write; WriteToFile itself checks the phase again.
      this.WriteToFile();
    }
  }

  /// <summary>
  /// Runs only in the QuantTables phase and returns true once the tables and frame header have been
  /// written, which moves the phase to HuffmanTables. Without RD settings, the preset tables from
  /// InitBitmapData are written on the first call. With RD settings, each call feeds one strip to
  /// the optimizer and returns false until the last strip produces new tables.
  /// </summary>
  public bool TryBuildTables()
  {
    if (this.GetPhase() != EncodePhase.QuantTables)
    {
      return false;
    }

    Dictionary<byte, JpegQuantTable> tables = this.encoderState.GetCodeTable();
    bool local = false;
    if (this.HasRdOptSettings())
    {
      ChannelData customDct = this.CalcCustomQuantConfiguration();
      if (customDct != null)
      {
        local = true;
        // Optimized tables replace every preset entry, keyed by channel index, so channel n uses
        // table id n from here on.
        tables.Clear();
        for (byte channel = 0; channel < customDct.ChannelsCount; channel++)
        {
          tables[channel] = JpegQuantTable.CreateWithQuality(channel, customDct.GetIndexCopy(channel), 50, true);
        }
      }
    }
    else
    {
      local = true;
    }

    if (local)
    {
      foreach (JpegQuantTable qt in tables.Values)
      {
        // Each table gets its own DQT segment, in the dictionary's enumeration order, ahead of the
        // frame header.
        JpegQuantTable.WriteTables(this.encoderState.GetContext().GetStream(), new[] { qt });
      }

      JpegFrameHeader.WriteHeader(this.encoderState.GetContext().GetStream(), this.encoderState.GetColorMap());
      this.SetPhase(EncodePhase.HuffmanTables);
      return true;
    }

    return false;
  }

  /// <summary>
  /// Reports the same choice that sets lowPrecisionMode in InitBitmapData. Only 8-bit baseline
  /// Auto, grayscale or YCbCr (including RGB with JFIF) gives false. 12-bit baseline, any
  /// progressive frame and CMYK, YCCK or plain RGB give true. A baseline bit depth other than 8 or
  /// 12 throws only on the grayscale and YCbCr side; values matching no case fall through to false.
  /// </summary>
  public static bool RequiresHighPrecision(JpegOptions options)
  {
    bool result = false;
    var colorType = options.ColorType == JpegCompressionColorMode.Rgb && options.Jfif != null
      ? JpegCompressionColorMode.YCbCr
      : options.ColorType;

    switch (colorType)
    {
      case JpegCompressionColorMode.Auto:
      case JpegCompressionColorMode.Grayscale:
      case JpegCompressionColorMode.YCbCr:
        {
          switch (options.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                if (options.BitsPerChannel == 8)
                {
                  result = false;
                }
                else if (options.BitsPerChannel == 12)
                {
                  result = true;
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                result = true;
                break;
              }
          }

          break;
        }

      case JpegCompressionColorMode.Cmyk:
      case JpegCompressionColorMode.Ycck:
      case JpegCompressionColorMode.Rgb:
        {
          result = true;
          break;
        }
    }

    return result;
  }

  /// <summary>
  /// Disposes only the per-scan writers and containers that are still open, then drops the channel
  /// buffers, the filter and every per-scan list. The frame context is read in the first loop
  /// before encoderState is set to null at the end, so this order must be kept.
  /// </summary>
  protected override void ReleaseManagedResources()
  {
    for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
    {
      BigEndianStreamWriter writer = this.scanWriters[i];
      if (writer != null && !writer.Disposed)
      {
        writer.Dispose();
      }

      StreamContainer container = this.scanStreams[i];
      if (container != null && !container.Disposed)
      {
        container.Dispose();
      }
    }

    // GetLength(0) on the jagged array is the channel count the constructor allocated.
    int componentsCount = this.GetCoefficients().GetLength(0);
    for (int i = 0; i < componentsCount; i++)
    {
      this.GetCoefficients()[i] = null;
    }

    if (this.encoderState.GetFilter() != null)
    {
      // The filter is the JpegChannelOptions set in InitBitmapData, either the options object
      // itself or a wrapper around it.
      this.encoderState.GetFilter().Dispose();
      this.encoderState.SetFilter(null);
    }

    this.bitWriters.Clear();
    this.scanWriters.Clear();
    this.scanStreams.Clear();
    this.meltaTragress.Clear();
    this.huffmanCodecs.Clear();
    this.bitWriters = null;
    this.scanStreams = null;
    this.scanWriters = null;
    this.InitCoeffBuffers(null);
    this.encoderState = null;
    this.meltaTragress = null;
    this.huffmanCodecs = null;
    base.ReleaseManagedResources();
  }

  /// <summary>
  /// Sets up all encoder state for one color mode and compression type. It chooses the quantization
  /// and Huffman tables, the frame type (Baseline for 8 bits, ExtendedSequential for 12,
  /// Progressive), the scan list, the per-scan streams and the encoders. It then fills in the frame
  /// geometry and one block processor and progress record per scan. Bit depths other than 8 or 12
  /// on sequential frames and unknown modes throw.
  /// </summary>
  private void InitBitmapData(JpegOptions options, IList<HuffmanTable[]> presetTables)
  {
    this.imageOptions = options;

    EncoderState state = new EncoderState();
    // Options that already are JpegChannelOptions are used as the filter directly; others are
    // wrapped.
    state.SetFilter((object)this.imageOptions as JpegChannelOptions ?? new JpegChannelOptions(this.imageOptions));
    this.encoderState = state;

    var colorType = options.ColorType == JpegCompressionColorMode.Rgb && options.Jfif != null
      ? JpegCompressionColorMode.YCbCr
      : options.ColorType;
    // Auto and RGB-with-JFIF both end up in the YCbCr branch.
    var action = colorType == JpegCompressionColorMode.Auto
      ? JpegCompressionColorMode.YCbCr
      : colorType;

    switch (action)
    {
      case JpegCompressionColorMode.Grayscale:
        {
          switch (this.imageOptions.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                // Replaces both table dictionaries with fresh ones holding quantization tables 0
                // and 1, with the baseline flag passed through.
                this.UpdateBlockHuffmanSettings(true);
                if (options.BitsPerChannel == 8)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Baseline, CalculateComponentSchemes()));
                  // Only 8-bit baseline grayscale and YCbCr install fixed Huffman tables here;
                  // every other path leaves the lookup table empty until PrepareScan installs
                  // computed tables.
                  this.UpdateBaselineLumaPreferences();

                  this.lowPrecisionMode = false;
                }
                else if (options.BitsPerChannel == 12)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.ExtendedSequential, CalculateComponentSchemes()));
                  this.lowPrecisionMode = true;
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateGrayscaleBaselineScans());
                // Streams must exist before the loop below, because each encoder takes the bit
                // writer with the same index as its scan.
                this.CreateScanStreams(this.encoderState.GetItems().Count);
                for (int i = 0; i < this.encoderState.GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new JpegHuffmanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                this.UpdateBlockHuffmanSettings(false);
                this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Progressive, CalculateComponentSchemes()));
                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateGrayscaleProgressiveScans());
                this.lowPrecisionMode = true;
                this.CreateScanStreams(this.encoderState.GetItems().Count);
                for (int i = 0; i < this.encoderState.GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new ProgressiveScanEncoder(this.encoderState, writer));
                }

                break;
              }

            default:
              {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991558));
              }
          }

          break;
        }

      case JpegCompressionColorMode.YCbCr:
        {
          switch (this.imageOptions.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                this.UpdateBlockHuffmanSettings(true);

                if (options.BitsPerChannel == 8)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Baseline, YCbCrWithTableVariety()));
                  this.UpdateBaselineLumaPreferences();

                  this.lowPrecisionMode = false;
                }
                else if (options.BitsPerChannel == 12)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.ExtendedSequential, YCbCrWithTableVariety()));
                  this.lowPrecisionMode = true;
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateYCbCrBaselineScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new JpegHuffmanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                this.UpdateBlockHuffmanSettings(false);
                this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Progressive, YCbCrWithTableVariety()));
                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateYCbCrProgressiveScans());
                this.lowPrecisionMode = true;
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new ProgressiveScanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            default:
              {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991558));
              }
          }

          break;
        }

      case JpegCompressionColorMode.Ycck:
        {
          // YCCK output needs both an RGB and a CMYK profile, otherwise an ArgumentException is
          // thrown before any table is set.
          if (this.imageOptions.RgbColorProfile == null || this.imageOptions.CmykColorProfile == null)
          {
            throw new ArgumentException(StringDecoder.DecodeString(312991568));
          }

          this.UpdateJFifSettings();
          this.lowPrecisionMode = true;
          switch (this.imageOptions.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                if (options.BitsPerChannel == 8)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Baseline, YCbCrKChromaWithTableZeroForAll()));
                }
                else if (options.BitsPerChannel == 12)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.ExtendedSequential, YCbCrKChromaWithTableZeroForAll()));
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateFourComponentBaselineScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new JpegHuffmanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Progressive, YCbCrKChromaWithTableZeroForAll()));
                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateFourComponentProgressiveScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new ProgressiveScanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            default:
              {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991558));
              }
          }

          break;
        }

      case JpegCompressionColorMode.Cmyk:
        {
          // CMYK uses two quantization tables built from the LuminanceTables pair, while YCCK uses
          // the ChrominanceTables pair.
          this.UpdateAdobeSettings();

          this.lowPrecisionMode = true;
          switch (this.imageOptions.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                if (options.BitsPerChannel == 8)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Baseline, YCbCrKChromaWithTableZeroForAll()));
                }
                else if (options.BitsPerChannel == 12)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.ExtendedSequential, YCbCrKChromaWithTableZeroForAll()));
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateFourComponentBaselineScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new JpegHuffmanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Progressive, YCbCrKChromaWithTableZeroForAll()));
                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateFourComponentProgressiveScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new ProgressiveScanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            default:
              {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991558));
              }
          }

          break;
        }

      case JpegCompressionColorMode.Rgb:
        {
          // RGB sets up a single quantization table, id 0.
          this.UpdateAppSettings();

          this.lowPrecisionMode = true;
          switch (this.imageOptions.CompressionType)
          {
            case JpegCompressionMode.Baseline:
              {
                if (options.BitsPerChannel == 8)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Baseline, ThreeChannelsAndTableOfTransparentImage()));
                }
                else if (options.BitsPerChannel == 12)
                {
                  this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.ExtendedSequential, ThreeChannelsAndTableOfTransparentImage()));
                }
                else
                {
                  throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                }

                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateRgbBaselineScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new JpegHuffmanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            case JpegCompressionMode.Progressive:
              {
                this.encoderState.SetColorMap(new JpegFrameHeader(FrameType.Progressive, ThreeChannelsAndTableOfTransparentImage()));
                this.encoderState.GetColorMap().BitsPerSample = options.BitsPerChannel;
                this.encoderState.SetItems(this.CreateRgbProgressiveScans());
                this.CreateScanStreams(this.GetFrameContext().GetItems().Count);
                for (int i = 0; i < this.GetFrameContext().GetItems().Count; i++)
                {
                  BitStreamWriter writer = this.bitWriters[i];
                  this.huffmanCodecs.Add(new ProgressiveScanEncoder(this.GetFrameContext(), writer));
                }

                break;
              }

            default:
              throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991558));
          }

          break;
        }

      default:
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991508));
    }

    // set values that is similar for all cases
    JpegFrameHeader imageInfo = this.encoderState.GetColorMap();
    // Width and height are stored as 16-bit values, so dimensions above 65535 keep only their low
    // 16 bits.
    imageInfo.X = (ushort)this.GetRawBounds().Width;
    imageInfo.Y = (ushort)this.GetRawBounds().Height;

    foreach (ComponentInfo componentInfo in imageInfo.ComponentInfos)
    {
      // Hmax and Vmax are raised to the largest sampling factor of any component; in the YCbCr
      // layout this gives 2 and 2.
      imageInfo.Hmax = Math.Max(imageInfo.Hmax, componentInfo.HorizontalSamplingFactor);
      imageInfo.Vmax = Math.Max(imageInfo.Vmax, componentInfo.VerticalSamplingFactor);
    }

    foreach (ComponentInfo componentInfo in imageInfo.ComponentInfos)
    {
      // Block counts scale by each component's share of the maximum factor. With X = 100 and Hmax
      // 2, a factor-2 component gets ceil(200 / 16) = 13 blocks and a factor-1 component gets
      // ceil(100 / 16) = 7.
      componentInfo.WidthInBlocks = IntMath.CeilDivide(imageInfo.X * componentInfo.HorizontalSamplingFactor, imageInfo.Hmax * 8);
      componentInfo.HeightInBlocks = IntMath.CeilDivide(imageInfo.Y * componentInfo.VerticalSamplingFactor, imageInfo.Vmax * 8);
    }

    this.totalMcuRows = IntMath.CeilDivide(imageInfo.Y, imageInfo.Vmax * 8);
    // Height and width are padded up to whole MCUs: 100 becomes 112 for 16-pixel MCUs, giving 14
    // block rows and 14 blocks per row below.
    int maxMcuY = IntMath.RoundUpToMultiple(imageInfo.Y, imageInfo.Vmax * 8);
    int maxMcuX = IntMath.RoundUpToMultiple(imageInfo.X, imageInfo.Hmax * 8);
    this.encoderState.SetRowCount(maxMcuY / 8);
    this.encoderState.SetBlockSize(maxMcuX / 8);
    for (int i = 0; i < this.encoderState.GetItems().Count; i++)
    {
      this.mcuProcessors.Add(new JpegBlockDecoder(this.GetFrameContext()));
      HuffmanTable[] tables = null;
      // Preset tables are used only when there is exactly one set per scan; otherwise every
      // progress record starts with null tables. The constructor always passes null.
      if (presetTables != null && presetTables.Count == this.encoderState.GetItems().Count)
      {
        tables = presetTables[i];
      }

      this.meltaTragress.Add(new MeltaTragress(tables));
    }
  }

  /// <summary>
  /// Feeds one strip of every channel into the rate-distortion optimizer: each 8x8 block is copied
  /// out, transformed by BlockTransform2 and added as samples for its component. It returns null
  /// until the fed row count reaches the padded row count; that call returns the optimized
  /// per-channel tables.
  /// </summary>
  private ChannelData CalcCustomQuantConfiguration()
  {
    int componentsCount = this.GetCoefficients().GetLength(0);

    EncoderState builder = this.encoderState;
    builder.GetFilter().RdOptSettings.SetComponentsCount(componentsCount);

    if (this.tablesBuilder == null)
    {
      this.tablesBuilder = new RdEncoder(builder.GetFilter().RdOptSettings);
    }

    // Clamps the last sweep: with 14 padded rows and blockRowCount 2, the optimizer is fed over 7
    // calls of 2 rows each.
    int blocksPerLoadSweep = this.tableFeedCount + this.blockRowCount > builder.GetRowCount()
       ? builder.GetRowCount() - this.tableFeedCount
       : this.blockRowCount;

    int maxBlockToProcess = this.tableFeedCount + blocksPerLoadSweep;

    int minBlockToProcess = this.tableFeedCount;

    var data = new short[64];
    var output = new double[64];
    for (int component = 0; component < builder.GetFilter().RdOptSettings.GetComponentsCount(); component++)
    {
      for (int blockRow = minBlockToProcess; blockRow < maxBlockToProcess; blockRow++)
      {
        // Block rows are absolute image rows here; TransferImageDataToBuffer subtracts
        // tableFeedOffset to index the current strip.
        int masterRowOffset = blockRow * 8;
        for (int blockCol = 0; blockCol < builder.GetBlockSize(); blockCol++)
        {
          int masterColOffset = blockCol * 8;
          this.TransferImageDataToBuffer(component, masterColOffset, masterRowOffset, data);

          BlockTransform2.Transform(data, output);
          this.tablesBuilder.AddSamples(component, output);
        }
      }
    }

    // Both counters advance only after every component has been fed, so all channels read the same
    // strip of the shared buffers.
    this.tableFeedOffset += blocksPerLoadSweep * builder.GetBlockSize() * 64;
    this.tableFeedCount += blocksPerLoadSweep;

    // are we ready to run the optimization?
    if (this.tableFeedCount == builder.GetRowCount())
    {
      // The optimizer gets the total block count and the total coefficient count, 64 per block: 14
      // * 14 blocks give 196 and 12544.
      int blockCount = builder.GetBlockSize() * builder.GetRowCount();
      return this.tablesBuilder.Optimize(blockCount, blockCount * 64);
    }

    return null;
  }

  /// <summary>
  /// Four components in order, with ids 1 to 4.
  /// </summary>
  private static ComponentInfo[] YCbCrKChromaWithTableZeroForAll()
  {
    return new[]
    {
      new ComponentInfo(1, 1, 1, 0, 0, 0), // Y
      new ComponentInfo(2, 1, 1, 0, 1, 1), // Cb
      new ComponentInfo(3, 1, 1, 0, 1, 1), // Cr
      new ComponentInfo(4, 1, 1, 0, 0, 0) // K
    };
  }

  /// <summary>
  /// Three components with ids 0 to 2, one per color channel.
  /// </summary>
  private static ComponentInfo[] ThreeChannelsAndTableOfTransparentImage()
  {
    return new[]
    {
      new ComponentInfo(0, 1, 1, 0, 0, 0), // Red
      new ComponentInfo(1, 1, 1, 0, 0, 0), // Green
      new ComponentInfo(2, 1, 1, 0, 0, 0) // Blue
    };
  }

  /// <summary>
  /// The first component carries the larger sampling values, matching the 2x2 luma MCU that
  /// PrepareScan and CollectMcuBlocks expect for YCbCr.
  /// </summary>
  private static ComponentInfo[] YCbCrWithTableVariety()
  {
    return new[]
    {
      new ComponentInfo(1, 2, 2, 0, 0, 0), // Y
      new ComponentInfo(2, 1, 1, 1, 1, 1), // Cb
      new ComponentInfo(3, 1, 1, 1, 1, 1) // Cr
    };
  }

  private static ComponentInfo[] CalculateComponentSchemes()
  {
    return new[] { new ComponentInfo(1, 1, 1, 0, 0, 0) };
  }

  /// <summary>
  /// Gathers the 8x8 blocks of one MCU of the current scan from the strip buffers. It copies 8*maxV
  /// rows by 8*maxH columns for each component and then cuts blocks in MCU order. For the 2x2 YCbCr
  /// layout that yields 4 luma blocks followed by one Cb and one Cr block, 6 in all, matching the
  /// count PrepareScan stored. The block array comes from the pool at that count.
  /// </summary>
  private short[][] CollectMcuBlocks(int mcuCol, int mcuRow)
  {
    JpegScan scan = this.encoderState.GetItems()[this.encoderState.ScanIndex];
    int maxH = scan.MaxH;
    int maxV = scan.MaxV;
    int rowOffset = this.meltaTragress[this.encoderState.ScanIndex].sampleOffset;
    int blockOrder = 0;
    bool interleaved = scan.Components.Length != 1;
    int rowWidth = this.encoderState.GetBlockSize() * 8;
    short[][] blocks = this.blockPool.Allocate(this.encoderState.GetQuality());
    for (int c = 0; c < scan.Components.Length; c++)
    {
      int sampleIndex = 0;
      int componentIndex = scan.Components[c];
      ComponentInfo componentInfo = this.encoderState.GetColorMap().ComponentInfos[componentIndex];
      ISampleWriter sampler = scan.Downsampler.GetSampler(c);
      if (!interleaved)
      {
        // A single-component scan uses the ratio of padded blocks to component blocks as its
        // footprint: 14 blocks per row against Cb's 7 gives maxH = 2, so one Cb block spans 16x16
        // source samples.
        maxH = this.encoderState.GetBlockSize() / componentInfo.WidthInBlocks;
        maxV = this.encoderState.GetRowCount() / componentInfo.HeightInBlocks;
      }

      int rows = 8 * maxV;
      int columns = 8 * maxH;
      // The strip offset turns an absolute position into an index within the buffer. For MCU row
      // 1, with 16 rows of width 112, MCU column 3 of width 16 and offset 1792, the start is
      // 1*16*112 + 48 - 1792 = 48.
      int sourceIndex = mcuRow * rows * rowWidth + mcuCol * columns - rowOffset;
      int sampleCount = maxH * maxV * 64;
      short[] samples = this.samplePool.Allocate(sampleCount);
      for (int row = 0; row < rows; row++)
      {
        Array.Copy(this.GetCoefficients()[componentIndex], sourceIndex, samples, sampleIndex, columns);
        sampleIndex += columns;
        sourceIndex += rowWidth;
      }

      // A 1x1 footprint is already one block and is copied directly without going through the
      // sampler.
      if (maxH == 1 && maxV == 1)
      {
        Array.Copy(samples, blocks[blockOrder++], 64);
      }
      else
      {
        int stride = maxH * 8;
        // The sampler receives the gathered region with its row stride, and the blocks are then
        // cut from the start of samples using that same stride.
        sampler.WriteShortRun(samples, 0, sampleCount, stride);
        int blockOffsetY = componentInfo.MCUHeight * 8;
        int blockOffsetX = componentInfo.MCUWidth * 8;
        for (int blockRowOffset = 0; blockRowOffset < blockOffsetY; blockRowOffset += 8)
        {
          for (int blockColumnOffset = 0; blockColumnOffset < blockOffsetX; blockColumnOffset += 8)
          {
            short[] block = blocks[blockOrder++];

            // 8x8
            int i = stride * blockRowOffset + blockColumnOffset;
            int j = 0;
            for (int blockRow = 0; blockRow < 8; blockRow++)
            {
              Array.Copy(samples, i, block, j, 8);
              i += stride;
              j += 8;
            }
          }
        }
      }
    }

    return blocks;
  }

  /// <summary>
  /// writes output to file
  /// </summary>
  private void WriteToFile()
  {
    if (this.GetPhase() == EncodePhase.Encoding)
    {
      // stream for writing to file
      BigEndianStreamWriter outputStream = this.GetFrameContext().GetContext().GetStream();
      for (int i = 0; i < this.encoderState.GetItems().Count; i++)
      {
        Stream scanStream = this.scanWriters[i].Stream;
        scanStream.Position = 0;
        StreamTextReader.Assign(scanStream, outputStream);
      }

      this.SetFinished(true);
    }
  }

  /// <summary>
  /// feed the source image into the code generator
  /// </summary>
  private HuffmanTable[] CalculateOptimalHuffmanTable()
  {
    JpegBlockDecoder decoder = this.mcuProcessors[this.encoderState.ScanIndex];
    HuffmanEncoderBase encoder = this.huffmanCodecs[this.encoderState.ScanIndex];
    // Block processor tables and the encoder are prepared on first use only, so repeated strips do
    // not prepare them again.
    if (!decoder.IsReady())
    {
      decoder.PrepareTables();
    }

    if (!encoder.IsInitialized())
    {
      encoder.Finish();
    }

    JpegScan scan = this.encoderState.GetCurrentItem();
    MeltaTragress progress = this.meltaTragress[this.encoderState.ScanIndex];
    int totalBlockRows = IntMath.CeilDivide(this.encoderState.GetColorMap().Y, 8);
    int lines = progress.mcuLine + this.mcuLineCount > this.totalMcuRows
      ? this.totalMcuRows - progress.mcuLine
      : this.mcuLineCount;
    int blockRows = progress.blockRow + this.blockRowCount > totalBlockRows
      ? totalBlockRows - progress.blockRow
      : this.blockRowCount;

    bool byMcuLine = scan.Components.Length > 1;
    if (!byMcuLine && this.encoderState.GetColorMap().IsProgressive)
    {
      ComponentInfo componentInfo = this.encoderState.GetColorMap().ComponentInfos[scan.Components[0]];
      if (this.encoderState.GetRowCount() / componentInfo.HeightInBlocks > 1)
      {
        byMcuLine = true;
      }
    }

    int first = byMcuLine ? progress.mcuLine : progress.blockRow;
    int last = byMcuLine ? first + lines : first + blockRows;
    IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
    for (int mcuRow = first; mcuRow < last; mcuRow++)
    {
      if (monitor != null && monitor.IsInterrupted)
      {
        throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
      }

      for (int mcuCol = 0; mcuCol < this.encoderState.GetColorMap().McusInRow; mcuCol++)
      {
        short[][] blocks = this.CollectMcuBlocks(mcuCol, mcuRow);
        short[][] processed = decoder.ProcessBlocks(blocks);
        encoder.ApplyScanTables(processed);
      }
    }

    // Progress moves exactly as in ProcessScans, which is why ProcessScans resets every record
    // after the statistics pass.
    progress.sampleOffset += blockRows * this.GetFrameContext().GetBlockSize() * 64;
    progress.mcuLine += lines;
    progress.blockRow += blockRows;
    if (progress.blockRow == totalBlockRows)
    {
      return encoder.GetHuffmanTables();
    }

    return null;
  }

  /// <summary>
  /// A single interleaved scan covering components 0, 1 and 2.
  /// </summary>
  private List<JpegScan> CreateRgbBaselineScans()
  {
    var scans = new List<JpegScan>();
    var scan = new JpegScan();
    scan.Components = new[] { 0, 1, 2 };
    scans.Add(scan);
    return scans;
  }

  private List<JpegScan> CreateFourComponentProgressiveScans()
  {
    return CreateProgressiveScansPerComponent(4);
  }

  private List<JpegScan> CreateRgbProgressiveScans()
  {
    return CreateProgressiveScansPerComponent(3);
  }

  /// <summary>
  /// Builds single-component progressive scans, one per component for each of six passes in turn: a
  /// DC first pass with shift 1, AC bands 1–5 and 6–63 with shift 2, AC refinement from 2 to 1, DC
  /// refinement, and AC refinement from 1 to 0. Three components give 18 scans and four give 24.
  /// </summary>
  private static List<JpegScan> CreateProgressiveScansPerComponent(int componentCount)
  {
    var scans = new List<JpegScan>();
    AddComponentScans(scans, componentCount, 0, 0, 0, 1);
    AddComponentScans(scans, componentCount, 1, 5, 0, 2);
    AddComponentScans(scans, componentCount, 6, 63, 0, 2);
    AddComponentScans(scans, componentCount, 1, 63, 2, 1);
    AddComponentScans(scans, componentCount, 0, 0, 1, 0);
    AddComponentScans(scans, componentCount, 1, 63, 1, 0);
    return scans;
  }

  /// <summary>
  /// Each call appends componentCount scans with the same spectral range and approximation bits,
  /// differing only in component index.
  /// </summary>
  private static void AddComponentScans(List<JpegScan> scans, int componentCount, byte spectralStart, byte spectralEnd, int approximationHigh, int approximationLow)
  {
    for (int i = 0; i < componentCount; i++)
    {
      var scan = new JpegScan(spectralStart, spectralEnd, approximationHigh, approximationLow, 1);
      scan.Components = new[] { i };
      scans.Add(scan);
    }
  }

  /// <summary>
  /// Only quantization table 0 is created; Huffman tables come later from the statistics pass,
  /// since RGB sets lowPrecisionMode.
  /// </summary>
  private void UpdateAppSettings()
  {
    this.GetFrameContext().SetCodeTable(new Dictionary<byte, JpegQuantTable>());
    this.GetFrameContext().SetLookupTable(new Dictionary<byte, HuffmanTable>());
    this.GetFrameContext().GetCodeTable()[0] = JpegQuantTable.CreateWithQuality(0, CodecBuffers.Buffer10, this.imageOptions.ScaledQuality, true);
  }

  /// <summary>
  /// Installs four fixed Huffman tables. The key is 16 times the second constructor value plus the
  /// first, so 0, 1, 16 and 17. Computed tables installed later in PrepareScan replace entries
  /// whose Header matches.
  /// </summary>
  private void UpdateBaselineLumaPreferences()
  {
    this.GetFrameContext().GetLookupTable()[0] = new HuffmanTable(0, 0, CodecBuffers.Buffer8, CodecBuffers.Buffer9);
    this.GetFrameContext().GetLookupTable()[1] = new HuffmanTable(1, 0, CodecBuffers.Buffer3, CodecBuffers.Buffer4);
    this.GetFrameContext().GetLookupTable()[16] = new HuffmanTable(0, 1, CodecBuffers.Buffer6, CodecBuffers.Buffer7);
    this.GetFrameContext().GetLookupTable()[17] = new HuffmanTable(1, 1, CodecBuffers.Buffer1, CodecBuffers.Buffer2);
  }

  private List<JpegScan> CreateYCbCrBaselineScans()
  {
    var scans = new List<JpegScan>();
    var scan = new JpegScan();
    scan.Components = new[] { 0, 1, 2 };
    scans.Add(scan);
    return scans;
  }

  private void UpdateAdobeSettings()
  {
    this.GetFrameContext().SetCodeTable(new Dictionary<byte, JpegQuantTable>());
    this.GetFrameContext().SetLookupTable(new Dictionary<byte, HuffmanTable>());
    this.GetFrameContext().GetCodeTable()[0] = JpegQuantTable.CreateWithQuality(0, LuminanceTables.Primary, this.imageOptions.ScaledQuality, true);
    this.GetFrameContext().GetCodeTable()[1] = JpegQuantTable.CreateWithQuality(1, LuminanceTables.Secondary, this.imageOptions.ScaledQuality, true);
  }

  /// <summary>
  /// Despite its name, this is the YCCK setup: two quantization tables built from the
  /// ChrominanceTables pair.
  /// </summary>
  private void UpdateJFifSettings()
  {
    this.GetFrameContext().SetCodeTable(new Dictionary<byte, JpegQuantTable>());
    this.GetFrameContext().SetLookupTable(new Dictionary<byte, HuffmanTable>());
    this.GetFrameContext().GetCodeTable()[0] = JpegQuantTable.CreateWithQuality(0, ChrominanceTables.Primary, this.imageOptions.ScaledQuality, true);
    this.GetFrameContext().GetCodeTable()[1] = JpegQuantTable.CreateWithQuality(1, ChrominanceTables.Secondary, this.imageOptions.ScaledQuality, true);
  }

  /// <summary>
  /// A single scan over component 0, the zero in the new one-element array.
  /// </summary>
  private List<JpegScan> CreateGrayscaleBaselineScans()
  {
    var scans = new List<JpegScan>();
    var scan = new JpegScan();
    scan.Components = new int[1];
    scans.Add(scan);
    return scans;
  }

  /// <summary>
  /// The same six-pass progressive sequence as CreateProgressiveScansPerComponent, built for
  /// component 0 only.
  /// </summary>
  private List<JpegScan> CreateGrayscaleProgressiveScans()
  {
    var scans = new List<JpegScan>();
    scans.Add(new JpegScan(0, 0, 0, 1, new int[1]));
    scans.Add(new JpegScan(1, 5, 0, 2, new int[1]));
    scans.Add(new JpegScan(6, 63, 0, 2, new int[1]));
    scans.Add(new JpegScan(1, 63, 2, 1, new int[1]));
    scans.Add(new JpegScan(0, 0, 1, 0, new int[1]));
    scans.Add(new JpegScan(1, 63, 1, 0, new int[1]));
    return scans;
  }

  private void UpdateBlockHuffmanSettings(bool baseline)
  {
    this.GetFrameContext().SetCodeTable(new Dictionary<byte, JpegQuantTable>());
    this.GetFrameContext().SetLookupTable(new Dictionary<byte, HuffmanTable>());
    this.GetFrameContext().GetCodeTable()[0] = JpegQuantTable.CreateWithQuality(0, CodecBuffers.Buffer10, this.imageOptions.ScaledQuality, baseline);
    this.GetFrameContext().GetCodeTable()[1] = JpegQuantTable.CreateWithQuality(1, CodecBuffers.Buffer5, this.imageOptions.ScaledQuality, baseline);
  }

  /// <summary>
  /// Ten scans: an interleaved DC first pass, luma AC 1–5, full AC for components 2 and then 1,
  /// luma AC 6–63, luma refinement, an interleaved DC refinement, and final AC refinements for
  /// components 2, 1 and 0.
  /// </summary>
  private List<JpegScan> CreateYCbCrProgressiveScans()
  {
    var scans = new List<JpegScan>(10);
    scans.Add(new JpegScan(0, 0, 0, 1, new[] { 0, 1, 2 }));
    scans.Add(new JpegScan(1, 5, 0, 2, new int[1]));
    scans.Add(new JpegScan(1, 63, 0, 1, new[] { 2 }));
    scans.Add(new JpegScan(1, 63, 0, 1, new[] { 1 }));
    scans.Add(new JpegScan(6, 63, 0, 2, new int[1]));
    scans.Add(new JpegScan(1, 63, 2, 1, new int[1]));
    scans.Add(new JpegScan(0, 0, 1, 0, new[] { 0, 1, 2 }));
    scans.Add(new JpegScan(1, 63, 1, 0, new[] { 2 }));
    scans.Add(new JpegScan(1, 63, 1, 0, new[] { 1 }));
    scans.Add(new JpegScan(1, 63, 1, 0, new int[1]));
    return scans;
  }

  /// <summary>
  /// Configures the shared frame header and component records for the current scan, so it has to
  /// run before any MCU of that scan is gathered. It then handles Huffman tables for the phase: it
  /// gathers statistics or switches to Encoding. In Encoding it installs the computed tables and
  /// writes any unsent ones as DHT segments into the scan's own stream, ahead of the scan data.
  /// </summary>
  private void PrepareScan()
  {
    EncoderState state = this.encoderState;
    JpegScan scan = state.GetItems()[state.ScanIndex];
    MeltaTragress progress = this.meltaTragress[state.ScanIndex];
    JpegFrameHeader imageInfo = state.GetColorMap();
    // A single-component scan has one block per MCU, and its grid equals the component's own block
    // grid.
    if (scan.Components.Length == 1)
    {
      ComponentInfo componentInfo = imageInfo.ComponentInfos[scan.Components[0]];
      imageInfo.McusInRow = componentInfo.WidthInBlocks;
      state.SetMode(componentInfo.HeightInBlocks);
      componentInfo.MCUWidth = 1;
      componentInfo.MCUHeight = 1;
      componentInfo.MCUBlocks = 1;
      componentInfo.DownsampledWidth = componentInfo.VerticalSamplingFactor;
      componentInfo.LastColWidth = 1;
      componentInfo.LastRowHeight = 1;
      scan.MCUMembership = new int[1];
      scan.MCUMembership[0] = scan.Components[0];
      state.SetQuality(1);
      scan.MaxH = 1;
      scan.MaxV = 1;
    }
    else
    {
      // An interleaved scan takes its MCU grid from the frame maxima: ceil(100 / 16) = 7 MCUs per
      // row for X = 100 and Hmax 2.
      imageInfo.McusInRow = IntMath.CeilDivide(imageInfo.X, imageInfo.Hmax * 8);
      state.SetMode(IntMath.CeilDivide(imageInfo.Y, imageInfo.Vmax * 8));
      state.SetQuality(0);
      scan.MaxH = 0;
      scan.MaxV = 0;
      for (int i = 0; i < scan.Components.Length; i++)
      {
        ComponentInfo componentInfo = imageInfo.ComponentInfos[scan.Components[i]];
        componentInfo.MCUWidth = componentInfo.HorizontalSamplingFactor;
        componentInfo.MCUHeight = componentInfo.VerticalSamplingFactor;
        scan.MaxH = Math.Max(scan.MaxH, componentInfo.HorizontalSamplingFactor);
        scan.MaxV = Math.Max(scan.MaxV, componentInfo.VerticalSamplingFactor);
        componentInfo.MCUBlocks = componentInfo.MCUHeight * componentInfo.MCUWidth;
        componentInfo.WidthInBlocks = IntMath.CeilDivide(imageInfo.X * componentInfo.HorizontalSamplingFactor, imageInfo.Hmax * 8);
        componentInfo.HeightInBlocks = IntMath.CeilDivide(imageInfo.Y * componentInfo.VerticalSamplingFactor, imageInfo.Vmax * 8);
        // The last MCU column may be partial: 13 blocks with an MCU width of 2 leave 1, while a
        // zero remainder, as with 14 blocks, means a full MCU of 2.
        int remainder = componentInfo.WidthInBlocks % componentInfo.MCUWidth;
        if (remainder == 0)
        {
          remainder = componentInfo.MCUWidth;
        }

        componentInfo.LastColWidth = remainder;
        remainder = componentInfo.HeightInBlocks % componentInfo.MCUHeight;
        if (remainder == 0)
        {
          remainder = componentInfo.MCUHeight;
        }

        componentInfo.LastRowHeight = remainder;
        int blocks = componentInfo.MCUBlocks;
        while (blocks-- > 0)
        {
          // The state value used here counts blocks per MCU, and each block records its owning
          // component: luma 2x2 plus Cb and Cr gives 6 blocks, with membership 0, 0, 0, 0, 1, 2.
          int index = state.GetQuality();
          state.SetQuality(index + 1);
          scan.MCUMembership[index] = scan.Components[i];
        }
      }
    }

    // The sampler set is built once per scan and reused for later strips.
    if (scan.Downsampler == null)
    {
      scan.Downsampler = new JpegSamplerSet(state.GetCurrentItem().Components, state.GetColorMap());
    }

    if (this.GetPhase() == EncodePhase.HuffmanTables)
    {
      // With fixed tables there is nothing to gather, so the phase switches at once and this same
      // call goes on to encode.
      if (this.lowPrecisionMode)
      {
        progress.reservedTables = this.CalculateOptimalHuffmanTable();
      }
      else
      {
        this.SetPhase(EncodePhase.Encoding);
      }
    }

    if (this.GetPhase() == EncodePhase.Encoding)
    {
      // Computed tables replace any entry with the same Header before the DHT segments are
      // written.
      if (this.lowPrecisionMode && progress.reservedTables != null)
      {
        foreach (HuffmanTable table in progress.reservedTables)
        {
          state.GetLookupTable()[table.Header] = table;
        }
      }

      foreach (HuffmanTable table in state.GetLookupTable().Values)
      {
        if (!table.Sent)
        {
          HuffmanTable.WriteDefineHuffmanTable(this.bitWriters[state.ScanIndex].GetStream(), new[] { table });
        }
      }
    }
  }

  /// <summary>
  /// Copies one 8x8 block of a channel for the optimizer. bufferOffset is the block's pixel column
  /// and dataOffset its absolute pixel row; tableFeedOffset shifts the row into the current strip.
  /// With rows 112 wide and one strip of 16 rows consumed (offset 1792), pixel row 24 reads from
  /// strip row 8.
  /// </summary>
  private void TransferImageDataToBuffer(
      int component,
      int bufferOffset,
      int dataOffset,
      short[] buffer)
  {
    // The target must hold exactly 64 samples; any other length throws before anything is copied.
    if (buffer.Length != 64)
    {
      throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312991524), StringDecoder.DecodeString(312991547) + 64);
    }

    short[] bufY = this.GetCoefficients()[component];
    int rowWidth = this.encoderState.GetBlockSize() * 8;
    int columnHeight = dataOffset;
    for (int row = 0; row < 8; row++)
    {
      int sourceIndex = columnHeight * rowWidth + bufferOffset - this.tableFeedOffset;
      Array.Copy(bufY, sourceIndex, buffer, row * 8, 8);
      columnHeight++;
    }
  }

  /// <summary>
  /// Each scan gets its own in-memory stream with a 64 KiB initial capacity that grows as needed,
  /// wrapped in a big-endian writer and then a bit writer.
  /// </summary>
  private void CreateScanStreams(int count)
  {
    for (int i = 0; i < count; i++)
    {
      StreamContainer container = new StreamContainer(new MemoryStream(65536));
      this.scanStreams.Add(container);
      BigEndianStreamWriter writer = new BigEndianStreamWriter(container.Stream);
      this.scanWriters.Add(writer);
      BitStreamWriter bitWriter = new BitStreamWriter(writer);
      this.bitWriters.Add(bitWriter);
    }
  }

  private void InitCoeffBuffers(short[][] coeffBuffers)
  {
    this.coeffBuffers = coeffBuffers;
  }

  private void SetFinished(bool value)
  {
    this.complete = value;
  }

  /// <summary>
  /// Tracks a scan's position across strips: sampleOffset in samples, blockRow and mcuLine in rows,
  /// plus the Huffman tables computed for the scan or given as presets.
  /// </summary>
  internal sealed class MeltaTragress
  {
    public int sampleOffset;
    public int blockRow;
    public int mcuLine;
    public HuffmanTable[] reservedTables;

    public MeltaTragress(HuffmanTable[] tables)
    {
      this.reservedTables = tables;
    }

    /// <summary>
    /// Clears only the position, keeping reservedTables, so tables computed in the statistics pass
    /// are still available when encoding starts.
    /// </summary>
    public void Reset()
    {
      this.sampleOffset = 0;
      this.blockRow = 0;
      this.mcuLine = 0;
    }
  }
}
