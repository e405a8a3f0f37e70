/*
 * Chooses a level for each of four segments, either by an SSIM search or by a table lookup. When
 * the 4×64 score grid from blje().faav() exists, AccumulateScores adds, for the current block, an
 * SSIM score for the unfiltered pixels in slot 0 and one for each trial level after processing a
 * restored copy. RefineModes then picks the best-scoring level per segment. Scores only add up, so
 * ResetScores must run before a new round of accumulation. When the grid is null, RefineModes
 * instead raises each segment's level to a table value and stores the largest level.
 */
using System;

internal sealed class ModeSsimEstimator
{
  private EncoderContext encoder;
  private double[][] modeScores;

  public ModeSsimEstimator(EncoderContext context)
  {
    this.encoder = context;
    this.modeScores = context.blje().faav();
  }

  public void RefineModes()
  {
    int segment;
    DrawingState5 state;
    if (this.modeScores != null)
    {
      for (segment = 0; segment < 4; ++segment)
      {
        int bestLevel = 0;
        // Level 0 must be beaten by more than 0.001%. With a slot-0 score of 100 the bar is
        // 100.001, so a level scoring 100.0005 loses and 0 is kept. After that, any strictly
        // higher score wins and ties keep the lower level.
        double bestScore = 1.00001 * this.modeScores[segment][0];
        for (int level = 1; level < 64; ++level)
        {
          double score = this.modeScores[segment][level];
          if (score > bestScore)
          {
            bestScore = score;
            bestLevel = level;
          }
        }
        encoder.blje().fabe()[segment].bxpi(bestLevel);
      }
    }
    else
    {
      // A non-positive fabd() leaves every level unchanged.
      if (encoder.blje().fabd() <= 0)
        return;
      int maxLevel = 0;
      for (int index = 0; index < 4; ++index)
      {
        state = encoder.blje().fabe()[index];
        // Multiplication binds tighter than the shift, so this is (bxpj() * cntr()[1]) >> 3. For
        // example, 20 * 40 = 800 gives 100, which LookupCost clamps to index 63.
        int strength = state.bxpj() * state.bxox().cntr()[1] >> 3;
        int level = LookupCost(encoder.blje().faab().cqfa(), strength);
        // Levels are only raised here, never lowered, and the largest resulting level is written
        // as a byte.
        if (level > state.bxph())
          state.bxpi(level);
        if (maxLevel < state.bxph())
          maxLevel = state.bxph();
      }
      encoder.blje().faab().cqez((byte) maxLevel);
    }
  }

  public static int LookupCost(int table, int strength)
  {
    // Strengths above 63 all read the last column.
    int index = strength < 64 ? strength : 63;
    return CodecTables.Table46[table][index];
  }

  public void ResetScores()
  {
    if (this.modeScores == null)
      return;
    for (int segment = 0; segment < 4; ++segment)
    {
      for (int level = 0; level < 64; ++level)
        this.modeScores[segment][level] = 0.0;
    }
  }

  public void AccumulateScores()
  {
    int segment;
    DecoderState info = this.encoder.blje().faal()[this.encoder.blky()];
    segment = info.GetKeyLength();
    int baseLevel = this.encoder.blje().fabe()[segment].bxph();
    int low = -this.encoder.blje().fabe()[segment].bxpf();
    int high = this.encoder.blje().fabe()[segment].bxpf();
    // Trials span ±bxpf() around the current level, stepping by 4 when the span is at least 4.
    // With bxpf() = 6 and level 10, the deltas are -6, -2, 2 and 6, so levels 4, 8, 12 and 16 are
    // tried. Levels outside 1..63 are skipped.
    int step = high - low >= 4 ? 4 : 1;
    // A block whose offset is 1 and which has an extension adds no score at all.
    if (this.modeScores == null || info.GetOffset() == (short) 1 && info.GetHasExtension())
      return;
    // Slot 0 scores the unfiltered pixels at blku() against blkm().
    this.modeScores[segment][0] += this.ComputeSsim(this.encoder.blkq(), this.encoder.blkm(), this.encoder.blkq(), this.encoder.blku());
    for (int delta = low; delta <= high; delta += step)
    {
      int level = baseLevel + delta;
      if (level > 0 && level < 64)
      {
        this.ApplyFilter(level);
        this.modeScores[segment][level] += this.ComputeSsim(this.encoder.blkq(), this.encoder.blkm(), this.encoder.blkq(), this.encoder.blks());
      }
    }
  }

  private void ApplyFilter(int level)
  {
    int limit;
    int sharpness = this.encoder.blje().fabl(level);
    // For example, level 20 with fabl() returning 3 gives a limit of 43.
    limit = 2 * level + sharpness;
    int yOffset = this.encoder.blks();
    int hevThreshold;
    int uOffset = this.encoder.blks() + 16;
    int vOffset = this.encoder.blks() + 24;
    // Each trial first restores 512 bytes from blku() into the blks() area of blkq(). This way
    // every level starts from the same unfiltered pixels rather than from the previous trial's
    // output.
    Array.Copy((Array) this.encoder.blkq(), this.encoder.blku(), (Array) this.encoder.blkq(), yOffset, 512);
    if (this.encoder.blje().faab().cqew())
    {
      BlockTransforms.cqfk(this.encoder.blkq(), yOffset, 32, limit);
      BlockTransforms.cqfr(this.encoder.blkq(), yOffset, 32, limit);
    }
    else
    {
      int threshold;
      // The threshold is 0 below level 15, 1 from 15 to 39, and 2 from 40 up.
      if (level < 40)
      {
        if (level < 15)
          threshold = 0;
        else
          threshold = 1;
      }
      else
        threshold = 2;
      hevThreshold = threshold;
      // The 16-wide plane starts at blks(), and the two 8-wide planes start at +16 and +24, all
      // with a row stride of 32.
      BlockTransforms.cqfh((System.Collections.Generic.IList<byte>) this.encoder.blkq(), yOffset, 32, limit, sharpness, hevThreshold);
      BlockTransforms.cqfj(this.encoder.blkq(), this.encoder.blkq(), uOffset, vOffset, 32, limit, sharpness, hevThreshold);
      BlockTransforms.cqfo(this.encoder.blkq(), yOffset, 32, limit, sharpness, hevThreshold);
      BlockTransforms.cqfq(this.encoder.blkq(), this.encoder.blkq(), uOffset, vOffset, 32, limit, sharpness, hevThreshold);
    }
  }

  private double ComputeSsim(byte[] source, int sourceOffset, byte[] target, int targetOffset)
  {
    AffineMatrix6 stats;
    stats = new AffineMatrix6();
    // Window centres 3..12 on the 16×16 block and 1..6 on each 8×8 block all add into one stats
    // value, so the result is a single SSIM across the three planes.
    for (int x = 3; x < 13; ++x)
    {
      for (int y = 3; y < 13; ++y)
      {
        this.AccumulateWindow(source, sourceOffset, 32, target, targetOffset, 32, x, y, 16, 16, ref stats);
      }
    }
    for (int x = 1; x < 7; ++x)
    {
      for (int y = 1; y < 7; ++y)
      {
        this.AccumulateWindow(source, sourceOffset + 16, 32, target, targetOffset + 16, 32, x, y, 8, 8, ref stats);
        this.AccumulateWindow(source, sourceOffset + 24, 32, target, targetOffset + 24, 32, x, y, 8, 8, ref stats);
      }
    }
    return this.SsimFromStats(stats);
  }

  private void AccumulateWindow(byte[] source, int sourceOffset, int sourceStride, byte[] target, int targetOffset, int targetStride, int centerX, int centerY, int width, int height, ref AffineMatrix6 stats)
  {
    int sourceValue;
    // The 7×7 window is clipped to the block. Centre 12 on a 16-wide block covers 9..15, and
    // centre 6 on an 8-wide block covers 3..7.
    int top = centerY - 3 < 0 ? 0 : centerY - 3;
    int bottom = centerY + 3 > height - 1 ? height - 1 : centerY + 3;
    int left = centerX - 3 < 0 ? 0 : centerX - 3;
    int right = centerX + 3 > width - 1 ? width - 1 : centerX + 3;
    int sourceRow = sourceOffset + top * sourceStride;
    int targetRow = targetOffset + top * targetStride;
    int column;
    for (int row = top; row <= bottom; ++row)
    {
      for (column = left; column <= right; ++column)
      {
        sourceValue = (int) source[sourceRow + column];
        int targetValue = (int) target[targetRow + column];
        // eqla counts samples. ShearY and ShearX sum the source and target values, eqld and
        // TranslateY sum their squares, and eqle sums their products.
        ++stats.eqla;
        stats.ShearY += sourceValue;
        stats.ShearX += targetValue;
        stats.eqld += sourceValue * sourceValue;
        stats.eqle += sourceValue * targetValue;
        stats.TranslateY += targetValue * targetValue;
      }
      sourceRow += sourceStride;
      targetRow += targetStride;
    }
  }

  private double SsimFromStats(AffineMatrix6 stats)
  {
    double sourceVariance, targetVariance;
    double sourceSumSquared = (double) stats.ShearY * (double) stats.ShearY;
    double targetSumSquared = (double) stats.ShearX * (double) stats.ShearX;
    double sumProduct = (double) stats.ShearY * (double) stats.ShearX;
    double countSquared = (double) stats.eqla * (double) stats.eqla;
    // Every term is scaled by count² to avoid dividing. count·Σx² − (Σx)² is count² times the
    // variance, and any negative result is clamped to 0 below.
    sourceVariance = (double) stats.eqld * (double) stats.eqla - sourceSumSquared;
    targetVariance = (double) stats.TranslateY * (double) stats.eqla - targetSumSquared;
    double covariance = (double) stats.eqle * (double) stats.eqla - sumProduct;
    if (sourceVariance < 0.0)
      sourceVariance = 0.0;
    if (targetVariance < 0.0)
      targetVariance = 0.0;
    // c1 and c2 are scaled by count² to match the unnormalised sums.
    double c1 = 6.5025 * countSquared;
    double c2 = 58.5225 * countSquared;
    double numerator = (2.0 * sumProduct + c1) * (2.0 * covariance + c2);
    double denominator = (sourceSumSquared + targetSumSquared + c1) * (sourceVariance + targetVariance + c2);
    // With no samples every term is zero, so 1E-11 is returned instead of dividing by zero.
    if (denominator == 0.0)
      return 1E-11;
    return numerator / denominator;
  }
}
