/*
 * Estimates the coding cost in bits of symbol histograms and rewrites channels of packed 32-bit
 * colours. The entropy estimators add up GetCost over the bins and the total, where GetCost above
 * 65535 is exactly n·log2 n. They pass the result to WeightEstimate, which blends it with a
 * coarser 2·sum−largest bound. The run-based estimators first condense a histogram into run counts
 * with BuildRunStats or BuildModelStats and then price those counts with EvaluateModel.
 */
using System;
using System.Collections.Generic;

internal static class CompressionEstimator
{
  /// <summary>
  /// One pass collects the total, the number of nonzero bins and the largest bin. The estimate is
  /// GetCost(total) minus each bin's GetCost. singleLevelIndex names the only used bin when exactly
  /// one bin is nonzero, and is -1 otherwise. For example, {0,0,7,0} gives index 2 and an estimate
  /// of 0.
  /// </summary>
  public static double EstimateEntropy(long[] histogram, int arraySize, out int singleLevelIndex)
  {
    double num = 0.0;
    long a = 0;
    int singleLevelIndex1 = -1;
    int num2 = 0;
    long num3 = 0;
    for (int index = 0; index < arraySize; ++index)
    {
      if (histogram[index] != 0L)
      {
        a += histogram[index];
        singleLevelIndex1 = index;
        ++num2;
        num -= GetCost(histogram[index]);
        if (num3 < histogram[index])
          num3 = histogram[index];
      }
    }
    double entr = num + GetCost(a);
    singleLevelIndex = num2 == 1 ? singleLevelIndex1 : -1;
    return WeightEstimate(num2, (int) a, (int) num3, entr);
  }

  /// <summary>
  /// Same as EstimateEntropy applied to the bin-wise sum of both histograms, so it prices coding
  /// the two as one. No single-bin index is reported.
  /// </summary>
  public static double EstimateDualEntropy(long[] histogram1, long[] histogram2, int arraySize)
  {
    double entr = 0.0;
    int sum = 0;
    int count = 0;
    int largest = 0;
    for (int index = 0; index < arraySize; ++index)
    {
      int value = (int) (histogram1[index] + histogram2[index]);
      if (value != 0)
      {
        sum += value;
        ++count;
        entr -= GetCost(value);
        if (largest < value)
          largest = value;
      }
    }
    entr += GetCost(sum);
    return WeightEstimate(count, sum, largest, entr);
  }

  /// <summary>
  /// Zero or one used symbol costs 0. Otherwise entr is mixed with 2·sum−largest, using weight 0.95
  /// for three symbols, 0.7 for four and 0.627 for five or more, and the result is floored at entr.
  /// Two symbols take a fixed 0.99/0.01 mix and skip that floor.
  /// </summary>
  public static double WeightEstimate(int nsys, int sum, int largest, double entr)
  {
    double num;
    if (nsys < 5)
    {
      if (nsys <= 1)
        return 0.0;
      if (nsys == 2)
        return 0.99 * sum + 0.01 * entr;
      num = nsys == 3 ? 0.95 : 0.7;
    }
    else
    {
      num = 0.627;
    }
    // Example: nsys 3, sum 10, largest 6 and entr 12 give d 14, then 0.95·14 + 0.05·12 = 13.9.
    // That beats 12, so 13.9 is returned.
    double d = 2 * sum - largest;
    d = num * d + (1.0 - num) * entr;
    return entr < d ? d : entr;
  }

  /// <summary>
  /// Reads exactly 256 bins. Every bin used by either histogram subtracts the cost of its combined
  /// count, and bins used in histo11 also subtract histo11's own cost. The totals of histo11
  /// (narrowed to float) and of the combination are added at the end.
  /// </summary>
  public static double EstimateHistogramCost(int[] histo11, int[] histo)
  {
    double num1 = 0.0;
    int combinedSum = 0;
    int num3 = 0;
    for (int index = 0; index < 256; ++index)
    {
      int num5 = histo11[index];
      int num4 = num5 + histo[index];
      if (num5 != 0)
      {
        num3 += num5;
        num1 -= GetCost(num5);
        combinedSum += num4;
        num1 -= GetCost(num4);
      }
      else if (num4 != 0)
      {
        combinedSum += num4;
        num1 -= GetCost(num4);
      }
    }
    num1 += (float) GetCost(num3) + GetCost(combinedSum);
    return num1;
  }

  /// <summary>
  /// For index 2 to endIndex−3, the element at startIndex+index+2 is weighted by index&gt;&gt;1.
  /// With endIndex 8, elements startIndex+4 to startIndex+7 get weights 1,1,2,2. An endIndex of 4
  /// or less returns 0.
  /// </summary>
  public static double ComputeWeightedSum(long[] distribution, int startIndex, int endIndex)
  {
    double num = 0.0;
    for (int index = 2; index < endIndex - 2; ++index)
      num += (index >> 1) * distribution[startIndex + index + 2];
    return num;
  }

  public static double ComputeWeightedSumPair(
    long[] distribution1,
    int startIndex1,
    long[] distribution2,
    int startIndex2,
    int len)
  {
    double num = 0.0;
    for (int index = 2; index < len - 2; ++index)
    {
      int num1 = (int) (distribution1[startIndex1 + index + 2] + distribution2[startIndex2 + index + 2]);
      num += (index >> 1) * num1;
    }
    return num;
  }

  public static double GetLogCost(long radiusSquare) => radiusSquare < 256L ? ConstantTables.DoubleTableA[radiusSquare] : ComputeLog2(radiusSquare);

  public static double ComputeLog2(long value)
  {
    if (value < 65536L)
    {
      int length = ConstantTables.DoubleTableA.Length;
      int num1 = 0;
      int num2 = 1;
      long num3 = value;
      // The do-while halves at least once, even for a value already small enough to index the
      // table. num1 counts the halvings and num2 becomes 2^num1.
      do
      {
        ++num1;
        value >>= 1;
        num2 <<= 1;
      }
      while (value >= length);
      double num4 = ConstantTables.DoubleTableA[value] + num1;
      // From 4096 upward, the bits shifted out (num3 & (num2−1)) add 23/16 of their value divided
      // by the input.
      if (num3 >= 4096L)
      {
        int num5 = (int) (23L * (num3 & (num2 - 1)) >> 4);
        num4 += (double) num5 / (double) num3;
      }
      return num4;
    }
    return 1.4426950408889634 * Math.Log((double) value);
  }

  public static double GetCost(long nLen)
  {
    // Keeps only the low 28 bits, so negative or larger counts wrap into 0..268435455. Results
    // below 256 come from DoubleTableB, rounded to 7 places.
    nLen &= 268435455L;
    return nLen >= 256L ? ComputeCost(nLen) : Math.Round(ConstantTables.DoubleTableB[nLen], 7);
  }

  /// <summary>
  /// Below 65536 the value is scaled down as in ComputeLog2 and returns value·(table entry +
  /// halvings) plus 23/16 of the dropped bits, always, rounded through float. Larger values give
  /// value·log2 value in float precision.
  /// </summary>
  public static double ComputeCost(long nLen)
  {
    if (nLen < 65536L)
    {
      int length = ConstantTables.DoubleTableA.Length;
      int num1 = 0;
      int num2 = 1;
      int num3 = 0;
      long num4 = nLen;
      do
      {
        ++num1;
        nLen >>= 1;
        num2 <<= 1;
      }
      while (nLen >= length);
      num3 = (int) (23L * (num4 & (num2 - 1)) >> 4);
      double num5 = (float) ConstantTables.DoubleTableA[nLen];
      return MathUtil3.RoundToSixDecimals((float) (num4 * (num5 + num1) + num3));
    }
    return (float) (1.4426950408889634 * nLen * Math.Log((double) nLen));
  }

  /// <summary>
  /// Prices run statistics linearly from a base of 47.9. It weights the counts of runs longer than
  /// 3 (buffer) and the elements in short and long runs (matrix), with separate weights for zero
  /// runs (row 0) and nonzero runs (row 1).
  /// </summary>
  public static double EvaluateModel(IntBuffers stat)
  {
    double num = GetBaseConstant();
    double sum = num + (stat.GetIntBuffer()[0] * 1.5625 + 0.234375 * stat.GetIntMatrix()[0][1]);
    return sum + (stat.GetIntBuffer()[1] * 2.578125 + 0.703125 * stat.GetIntMatrix()[1][1]) + 1.796875 * stat.GetIntMatrix()[0][0] + 3.28125 * stat.GetIntMatrix()[1][0];
  }

  public static double EstimateCombinedCost(long[] distribution1, long[] distribution2, int len) => EstimateDualEntropy(distribution1, distribution2, len) + EstimateAltCost(distribution1, distribution2, len);

  public static double EstimateSingleCost(long[] distribution, int startIndex, int endIndex) => EvaluateModel(BuildRunStats(distribution, endIndex));

  public static double EstimateAltCost(long[] distribution1, long[] distribution2, int len) => EvaluateModel(BuildModelStats(distribution1, distribution2, len));

  /// <summary>
  /// Splits the element-wise sums into runs of equal values. Each closed run adds its length to
  /// matrix[nonzero][length&gt;3], and adds 1 to buffer[nonzero] when the run is longer than 3.
  /// Example: sums 0,0,0,0,0,5,5 give buffer[0]=1, matrix[0][1]=5 and matrix[1][0]=2.
  /// </summary>
  public static IntBuffers BuildModelStats(long[] distribution1, long[] distribution2, int len)
  {
    int num1 = 0;
    IntBuffers stats = new IntBuffers();
    // The start value cannot equal any sum a real histogram reaches, so the first element always
    // closes an empty run, which adds nothing.
    long previous = 4294967295L;
    for (int index = 0; index < len; ++index)
    {
      long value = distribution1[index] + distribution2[index];
      if (value != previous)
      {
        int index1 = Convert.ToInt32(previous != 0L);
        int index2 = Convert.ToInt32(num1 > 3);
        stats.GetIntBuffer()[index1] += index2;
        stats.GetIntMatrix()[index1][index2] += num1;
        num1 = 0;
        previous = value;
      }
      ++num1;
    }
    if (num1 > 0)
    {
      int index1 = Convert.ToInt32(previous != 0L);
      int index2 = Convert.ToInt32(num1 > 3);
      stats.GetIntBuffer()[index1] += index2;
      stats.GetIntMatrix()[index1][index2] += num1;
    }
    return stats;
  }

  /// <summary>
  /// Gives the same statistics as BuildModelStats for one array, found by comparing neighbours. len
  /// must be at least 1, because after the loop index1 is len−1 and the trailing run is closed with
  /// that last element.
  /// </summary>
  public static IntBuffers BuildRunStats(long[] distribution, int len)
  {
    int num = 0;
    IntBuffers stats = new IntBuffers();
    int index1;
    for (index1 = 0; index1 < len - 1; ++index1)
    {
      ++num;
      if (distribution[index1] != distribution[index1 + 1])
      {
        int index2 = Convert.ToInt32(distribution[index1] != 0L);
        int index3 = Convert.ToInt32(num > 3);
        stats.GetIntBuffer()[index2] += index3;
        stats.GetIntMatrix()[index2][index3] += num;
        num = 0;
      }
    }
    ++num;
    int index4 = Convert.ToInt32(distribution[index1] != 0L);
    int index5 = Convert.ToInt32(num > 3);
    stats.GetIntBuffer()[index4] += index5;
    stats.GetIntMatrix()[index4][index5] += num;
    return stats;
  }

  public static double GetBaseConstant() => 57.0 - 9.1;

  /// <summary>
  /// Replaces bits 16–23 and 0–7 of each packed value by their difference from bits 8–15, modulo
  /// 256. Bits 24–31 and 8–15 are kept. Example: 0xFF204060 becomes 0xFFE04020.
  /// </summary>
  public static void DecorrelateColors(IList<int> srcBuff, int index, int size)
  {
    for (int index1 = 0; index1 < size; ++index1)
    {
      int num1 = srcBuff[index + index1];
      int num2 = num1 >> 8 & byte.MaxValue;
      int num3 = (num1 >> 16 & byte.MaxValue) - num2 & byte.MaxValue;
      int num4 = (num1 & byte.MaxValue) - num2 & byte.MaxValue;
      srcBuff[index + index1] = (int) (num1 & 4278255360L | (long) num3 << 16 | (long) num4);
    }
  }

  /// <summary>
  /// Bits 16–23 lose a ScaleSByte term of GreenToRed with bits 8–15. Bits 0–7 lose terms of
  /// GreenToBlue with bits 8–15 and RedToBlue with the incoming bits 16–23, each result modulo 256.
  /// Bits 24–31 and 8–15 stay.
  /// </summary>
  public static void RestoreColorChannels(PackedColor2 matrix, IList<int> buff, int start, int count)
  {
    for (int index = 0; index < count; ++index)
    {
      int num1 = buff[start + index];
      int num2 = num1 >> 8;
      int num3 = num1 >> 16;
      long num4 = 4294967295L & num3;
      long num5 = 4294967295L & num1;
      long num6 = num4 - PngImageReader.ScaleSByte((sbyte) matrix.GreenToRed, (sbyte) num2) & byte.MaxValue;
      long num7 = num5 - PngImageReader.ScaleSByte((sbyte) matrix.GreenToBlue, (sbyte) num2) - PngImageReader.ScaleSByte((sbyte) matrix.RedToBlue, (sbyte) num3) & byte.MaxValue;
      buff[start + index] = (int) (num1 & 4278255360L | num6 << 16 | num7);
    }
  }

  private static byte TransformBlue(sbyte a, sbyte b, int c) => (byte) ((long) c - PngImageReader.ScaleSByte(a, (sbyte) (c >> 8)) - PngImageReader.ScaleSByte(b, (sbyte) (c >> 16)));

  private static byte TransformRed(sbyte a, int b) => (byte) ((long) (b >> 16) - PngImageReader.ScaleSByte(a, (sbyte) (b >> 8)));
}
