/*
 * Scores macroblocks and then groups the scores into up to four segments. EncodeMacroblock picks
 * the better of two whole-block modes and, when the source method is 5 or more, tries per-subblock
 * modes. It then picks a second mode, blends the two scores and records the result in the
 * macroblock's Extra byte and in a histogram. EncodeSegments runs an analyzer over all rows and
 * hands its histogram to AssignSegments. AssignSegments clusters the histogram, rewrites each
 * macroblock's Flags and Extra to its segment and center, optionally smooths the map, and sets
 * per-segment alpha and beta.
 */
#nullable disable
using System;

internal sealed class MacroblockEncoder
{
  /// <summary>
  /// Shared by every analysis method; it supplies the context buffers and offsets, and GetAuxPos
  /// selects the current macroblock.
  /// </summary>
  private readonly BlockDecoder decoder;
  /// <summary>
  /// Reused accumulator: AnalyzeBestMode16 resets it for each mode, and RefineSubblockModes resets
  /// it to collect the merged total.
  /// </summary>
  private readonly ProgressCounter totalCounter = new ProgressCounter();
  /// <summary>
  /// Pair swapped through an index, so the best-scoring mode's statistics survive while the other
  /// counter is reset for the next try.
  /// </summary>
  private readonly ProgressCounter[] counters = new ProgressCounter[2]
  {
    new ProgressCounter(),
    new ProgressCounter()
  };

  public MacroblockEncoder(BlockDecoder decoder) => this.decoder = decoder;

  /// <summary>
  /// Neighbor buffers are passed as null when the matching index (GetColIndex for top, GetBlockX
  /// for left) is 0, so the predictor gets no context from that side.
  /// </summary>
  public static void EncodeLuma16x16(BlockDecoder block)
  {
    byte[] top = block.GetColIndex() != 0 ? block.GetCtxB() : null;
    byte[] left = block.GetBlockX() != 0 ? block.GetAuxBuffer() : null;
    BlockPredictor.MakeLumaPredictions(block.GetCtxC(), block.GetBotOffset(), top, block.GetBaseIndex(), left, block.GetRowIndex());
  }

  /// <summary>
  /// Called once per subblock from RefineSubblockModes, before that subblock's two modes are
  /// scored.
  /// </summary>
  public static void EncodeChromaBlock(BlockDecoder block) => BlockPredictor.MakeIntra4Predictions(block.GetCtxC(), block.GetBotOffset(), block.GetOutput(), block.GetOutputPos());

  public static void EncodeChroma16x16(BlockDecoder block)
  {
    byte[] top = block.GetColIndex() != 0 ? block.GetCtxB() : null;
    byte[] left = block.GetBlockX() != 0 ? block.GetCtxA() : null;
    BlockPredictor.MakeChromaPredictions(block.GetCtxC(), block.GetBotOffset(), top, block.GetBlockY(), left, block.GetCtxPos());
  }

  /// <summary>
  /// Order matters. The block is reset to mode 0 and Flags cleared before scoring,
  /// AnalyzeBestMode16 writes its winner with FillBlock, and refinement overwrites it through
  /// ReadBlock only if its total scores higher. hist, alpha and uvAlpha accumulate across calls.
  /// </summary>
  public void EncodeMacroblock(int[] hist, ref int alpha, ref int uvAlpha)
  {
    this.decoder.FillBlock((byte) 0);
    this.decoder.SetDirtyFlag(false);
    this.SetCurrentFlags((byte) 0);
    int bestAlpha = this.AnalyzeBestMode16();
    if (this.decoder.GetSource().GetMethod() >= 5)
      bestAlpha = this.RefineSubblockModes(bestAlpha);
    int bestUvAlpha = this.AnalyzeBestUvMode();
    // 3:1 weighted blend with rounding: for bestAlpha 40 and bestUvAlpha 80, (120 + 80 + 2) >> 2 =
    // 50.
    int val = 3 * bestAlpha + bestUvAlpha + 2 >> 2;
    // Inverts the blend, so higher scores give lower indexes: 50 becomes 205, which then passes
    // through Clamp with bounds 0 and 255.
    int index = MacroblockEncoder.FinalAlphaValue(val);
    hist[index]++;
    // AssignSegments later reads this Extra value back to find the macroblock's segment.
    this.decoder.GetSource().GetMacroblocks()[this.decoder.GetAuxPos()].Extra((byte) index);
    alpha += index;
    uvAlpha += bestUvAlpha;
  }

  /// <summary>
  /// Steps through subblocks until DecodeRow(0) returns false. For each it scores two modes with
  /// CollectHistogram over range 0..1 and records the winner in modes at index GetState. Each
  /// subblock's best counter is folded into total by MergeBounds. The per-subblock modes are
  /// applied, and the score replaced, only if the total's percent beats the whole-block score.
  /// </summary>
  public int RefineSubblockModes(int bestAlpha)
  {
    byte[] modes = new byte[16];
    ProgressCounter total = this.totalCounter.Reset();
    ProgressCounter[] counterPair = this.counters;
    int current = 0;
    this.decoder.PrepareContext();
    do
    {
      int bestValue = -1;
      int offset = this.decoder.GetLineOffset() + CodecTables.IndexMap[this.decoder.GetState()];
      MacroblockEncoder.EncodeChromaBlock(this.decoder);
      for (int mode = 0; mode < 2; ++mode)
      {
        counterPair[current].Reset();
        BlockPredictor.CollectHistogram(this.decoder.GetCtxC(), offset, this.decoder.GetCtxC(), this.decoder.GetBotOffset() + CodecTables.BlockOffsetTable[mode], 0, 1, counterPair[current]);
        int value = counterPair[current].GetPercent();
        if (value > bestValue)
        {
          bestValue = value;
          modes[this.decoder.GetState()] = (byte) mode;
          // Flipping current leaves the winner's counter at current ^ 1, so after both modes
          // counterPair[current ^ 1] holds the best one. For example, if mode 1 loses, current
          // stays 1 and index 0 (mode 0) is merged.
          current ^= 1;
        }
      }
      MacroblockEncoder.MergeBounds(counterPair[current ^ 1], total);
    }
    while (this.decoder.DecodeRow(0));
    int totalValue = total.GetPercent();
    if (totalValue > bestAlpha)
    {
      this.decoder.ReadBlock(modes);
      bestAlpha = totalValue;
    }
    return bestAlpha;
  }

  /// <summary>
  /// Takes the larger denominator and the larger numerator separately, so the target ends up
  /// holding the per-field maximum of all merged counters, not their sum.
  /// </summary>
  public static void MergeBounds(ProgressCounter source, ProgressCounter target)
  {
    if (source.GetDenominator() > target.GetDenominator())
      target.SetDenominator(source.GetDenominator());
    if (source.GetNumerator() <= target.GetNumerator())
      return;
    target.SetNumerator(source.GetNumerator());
  }

  /// <summary>
  /// Segmentation runs only in grayscale mode, with more than one segment, or with method 0;
  /// otherwise nothing changes. Either way the method returns true.
  /// </summary>
  public static bool EncodeSegments(CompressorOptions options, SegmentSettings segments, ByteSource source)
  {
    if (options.Grayscale || segments.GetSegmentCount() > 1 || source.GetMethod() == 0)
    {
      int mbHeight = source.GetMbHeight();
      int blockCount = mbHeight * source.GetMbWidth();
      LzwDecoder2 analyzer = new LzwDecoder2(source, 0, mbHeight);
      analyzer.Decode();
      // The analyzer totals divided by the macroblock count become picture-wide averages,
      // truncated by integer division: 1000 over 12 blocks gives 83.
      source.SetAlpha(analyzer.GetCodeIndex() / blockCount);
      source.SetUvAlpha(analyzer.GetDictionarySize() / blockCount);
      MacroblockEncoder.AssignSegments(analyzer.GetTable(), options, segments, source);
    }
    return true;
  }

  /// <summary>
  /// Runs up to six rounds of one-dimensional k-means on the 0..255 histogram with at most four
  /// centers, stopping early once the centers move less than 5 in total. map sends each occupied
  /// histogram value to its nearest center, and weightedAverage ends as the count-weighted, rounded
  /// mean of the final centers.
  /// </summary>
  private static void AssignSegments(int[] histogram, CompressorOptions options, SegmentSettings segments, ByteSource source)
  {
    int numSegments = segments.GetSegmentCount() < 4 ? segments.GetSegmentCount() : 4;
    int[] centers = new int[4];
    int weightedAverage = 0;
    int[] map = new int[256];
    int[] counts = new int[4];
    int[] sums = new int[4];
    int index;
    // Skips empty bins at both ends, so the initial centers sit at the midpoints of equal slices
    // of the occupied span.
    for (index = 0; index <= byte.MaxValue && histogram[index] == 0; ++index)
      ;
    int minValue = index;
    for (index = byte.MaxValue; index > minValue && histogram[index] == 0; --index)
      ;
    int maxValue = index;
    int range = maxValue - minValue;
    for (int k = 0; k < numSegments; ++k)
      centers[k] = minValue + (2 * k + 1) * range / (2 * numSegments);
    for (int iteration = 0; iteration < 6; ++iteration)
    {
      for (int k = 0; k < numSegments; ++k)
      {
        counts[k] = 0;
        sums[k] = 0;
      }
      int nearest = 0;
      for (int value = minValue; value <= maxValue; ++value)
      {
        if (histogram[value] != 0)
        {
          // The scan expects ascending centers. nearest only moves forward as value rises,
          // advancing while the next center is strictly closer, so a tie stays with the lower
          // segment.
          for (; nearest + 1 < numSegments && Math.Abs(value - centers[nearest + 1]) < Math.Abs(value - centers[nearest]); ++nearest)
            ;
          map[value] = nearest;
          sums[nearest] += value * histogram[value];
          counts[nearest] += histogram[value];
        }
      }
      int displaced = 0;
      weightedAverage = 0;
      int totalWeight = 0;
      for (int k = 0; k < numSegments; ++k)
      {
        if (counts[k] != 0)
        {
          // Rounded mean: sum 250 over count 4 gives (250 + 2) / 4 = 63. An empty segment keeps
          // its old center and adds nothing to the average.
          int newCenter = (sums[k] + counts[k] / 2) / counts[k];
          displaced += Math.Abs(centers[k] - newCenter);
          centers[k] = newCenter;
          weightedAverage += newCenter * counts[k];
          totalWeight += counts[k];
        }
      }
      weightedAverage = (weightedAverage + totalWeight / 2) / totalWeight;
      if (displaced < 5)
        break;
    }
    // Extra holds the alpha index written by EncodeMacroblock. Here it is replaced by its
    // segment's center, and Flags receives the segment number.
    for (int i = 0; i < source.GetMbWidth() * source.GetMbHeight(); ++i)
    {
      EncoderState2 info = source.GetMacroblocks()[i];
      int alpha = info.Extra();
      info.Flags((byte) map[alpha]);
      info.Extra((byte) centers[map[alpha]]);
    }
    // Smoothing runs only when there are several segments and bit 0 of Preprocessing is set.
    if (numSegments > 1 && (options.Preprocessing & 1) != 0)
      MacroblockEncoder.SmoothSegmentMap(source);
    MacroblockEncoder.SetSegmentAlphas(centers, weightedAverage, segments, source);
  }

  private static int FinalAlphaValue(int alpha)
  {
    alpha = 255 - alpha;
    return MathUtil.Clamp((double) alpha, 0, (int) byte.MaxValue);
  }

  /// <summary>
  /// Scores two modes over range 0..16 with the shared totalCounter, taking each mode's offset from
  /// WidthTable. Ties keep the earlier mode, and FillBlock stores the winner.
  /// </summary>
  private int AnalyzeBestMode16()
  {
    int bestValue = -1;
    int bestMode = 0;
    MacroblockEncoder.EncodeChroma16x16(this.decoder);
    ProgressCounter counter = this.totalCounter;
    for (int mode = 0; mode < 2; ++mode)
    {
      counter.Reset();
      BlockPredictor.CollectHistogram(this.decoder.GetCtxC(), this.decoder.GetLineOffset(), this.decoder.GetCtxC(), this.decoder.GetBotOffset() + CodecTables.WidthTable[mode], 0, 16, counter);
      int value = counter.GetPercent();
      if (value > bestValue)
      {
        bestValue = value;
        bestMode = mode;
      }
    }
    this.decoder.FillBlock((byte) bestMode);
    return bestValue;
  }

  /// <summary>
  /// Same pattern over range 16..24, with a fresh counter per mode and offsets from HeightTable.
  /// SetBlockValue stores the winner, and its score feeds the blend in EncodeMacroblock.
  /// </summary>
  private int AnalyzeBestUvMode()
  {
    int bestValue = -1;
    int bestMode = 0;
    MacroblockEncoder.EncodeLuma16x16(this.decoder);
    for (int mode = 0; mode < 2; ++mode)
    {
      ProgressCounter counter = new ProgressCounter();
      BlockPredictor.CollectHistogram(this.decoder.GetCtxC(), this.decoder.GetLineOffset() + 16, this.decoder.GetCtxC(), this.decoder.GetBotOffset() + CodecTables.HeightTable[mode], 16, 24, counter);
      int value = counter.GetPercent();
      if (value > bestValue)
      {
        bestValue = value;
        bestMode = mode;
      }
    }
    this.decoder.SetBlockValue(bestMode);
    return bestValue;
  }

  private void SetCurrentFlags(byte flags) => this.decoder.GetSource().GetMacroblocks()[this.decoder.GetAuxPos()].Flags(flags);

  /// <summary>
  /// Scales each center against the spread of all centers. alpha is the distance from mid, bounded
  /// to -127..127; beta is the distance from the smallest center, bounded to 0..255. Equal centers
  /// bump max by 1 so the divisor is never zero. Example: centers 30 and 70 with mid 50 give alpha
  /// -127 and 127 and beta 0 and 255.
  /// </summary>
  private static void SetSegmentAlphas(int[] centers, int mid, SegmentSettings segments, ByteSource source)
  {
    int numSegments = segments.GetSegmentCount();
    int min = centers[0];
    int max = centers[0];
    if (numSegments > 1)
    {
      for (int index = 0; index < numSegments; ++index)
      {
        if (min > centers[index])
          min = centers[index];
        if (max < centers[index])
          max = centers[index];
      }
    }
    if (max == min)
      max = min + 1;
    for (int index = 0; index < numSegments; ++index)
    {
      int alpha = 255 * (centers[index] - mid) / (max - min);
      int beta = 255 * (centers[index] - min) / (max - min);
      source.GetSegmentInfos()[index].SetAlpha(MathUtil.Clamp((double) alpha, -127, 127));
      source.GetSegmentInfos()[index].SetBeta(MathUtil.Clamp((double) beta, 0, (int) byte.MaxValue));
    }
  }

  /// <summary>
  /// Majority filter: an interior macroblock takes segment n when at least 5 of its 8 neighbors
  /// have it, and otherwise keeps its own. Results go to a separate buffer first, so every decision
  /// reads the unsmoothed map. Border rows and columns are never changed.
  /// </summary>
  private static void SmoothSegmentMap(ByteSource source)
  {
    int width = source.GetMbWidth();
    int height = source.GetMbHeight();
    byte[] smoothed = new byte[width * height];
    int majority = 5;
    for (int y = 1; y < height - 1; ++y)
    {
      for (int x = 1; x < width - 1; ++x)
      {
        // Indexing by Flags needs each value to be below 4; AssignSegments keeps them there by
        // capping segments at 4.
        int[] counts = new int[4];
        int index = x + width * y;
        int segment = source.GetMacroblocks()[index].Flags();
        ++counts[source.GetMacroblocks()[index - width - 1].Flags()];
        ++counts[source.GetMacroblocks()[index - width].Flags()];
        ++counts[source.GetMacroblocks()[index - width + 1].Flags()];
        ++counts[source.GetMacroblocks()[index - 1].Flags()];
        ++counts[source.GetMacroblocks()[index + 1].Flags()];
        ++counts[source.GetMacroblocks()[index + width - 1].Flags()];
        ++counts[source.GetMacroblocks()[index + width].Flags()];
        ++counts[source.GetMacroblocks()[index + width + 1].Flags()];
        for (int n = 0; n < 4; ++n)
        {
          if (counts[n] >= majority)
          {
            segment = n;
            break;
          }
        }
        smoothed[x + y * width] = (byte) segment;
      }
    }
    for (int y = 1; y < height - 1; ++y)
    {
      for (int x = 1; x < width - 1; ++x)
      {
        int index = x + width * y;
        source.GetMacroblocks()[index].Flags(smoothed[x + y * width]);
      }
    }
  }
}
