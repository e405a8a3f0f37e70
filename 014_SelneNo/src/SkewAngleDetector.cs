/*
 * Estimates a skew angle by Hough-style voting over a region of a raster image. Accumulate scans
 * tiles for dark pixels whose lower neighbour is light. For each one it adds a vote per angle from
 * -45 to 45 degrees in 0.2 steps, into cell distance times angleCount plus angle column. FindPeaks
 * reads the strongest cells back as angle and distance, and AverageAngle reduces the peak angles
 * to one value.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class SkewAngleDetector : PartialRasterProcessor {
    private static readonly double[] sinTable;

    private static readonly double[] cosTable;

    private static readonly int angleCount;

    private readonly double distanceOffset;

    private double angle;

    static SkewAngleDetector() {
        double num = -45;
        List<double> list = new List<double>();
        List<double> list2 = new List<double>();
        int num2 = 0;
        // Accumulate(int, int) repeats exactly this float stepping, so both loops visit the same
        // number of angles, recorded in angleCount.
        while (num <= 45) {
            num2++;
            double num3 = num * 3.141592653589793 / 180;
            list.Add(Math.Sin(num3));
            list2.Add(Math.Cos(num3));
            num += 0.2;
        }

        sinTable = list.ToArray();
        cosTable = list2.ToArray();
        angleCount = num2;
    }

    public SkewAngleDetector(RasterImage image) : this(image, image.Bounds) {
    }

    public SkewAngleDetector(RasterImage image, Rectangle roiBounds) : base(image, roiBounds) {
        // Distances are shifted up by the region width, so y·cos − x·sin, which can fall to about
        // −0.71·width here, stays non-negative.
        distanceOffset = -GetBounds().Width;
    }

    public double GetAngle() {
        return angle;
    }

    private void SetAngle(double value) {
        angle = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool NeedsSplitting() {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool ShouldSkipSave() {
        return true;
    }

    /// <summary>
    /// Dark means a weighted luma below 140: grey 128 is dark, white 255 is not.
    /// </summary>
    private static bool IsDark(int argb) {
        double num = argb >> 16 & 0xFF;
        double num2 = argb >> 8 & 0xFF;
        double num3 = argb & 0xFF;
        return num * 0.299 + num2 * 0.587 + num3 * 0.114 < 140;
    }

    /// <summary>
    /// Takes the median of the values and a spread of sqrt(sum of squared deviations / 20), then
    /// averages the values within three spreads of the median. Example: 1, 1, 1, 2 gives median 1
    /// and spread about 0.224, so 2 is dropped and the result is 1. The array must not be empty.
    /// </summary>
    private static double AverageAngle(Peak[] array) {
        List<double> list = new List<double>(array.Length);
        foreach (Peak peak in array) {
            list.Add(peak.GetValue());
        }

        list.Sort();
        double num;
        if (array.Length % 2 != 0) {
            num = list[array.Length / 2];
        } else {
            num = (list[array.Length / 2] + list[array.Length / 2 - 1]) / 2;
        }

        double num2 = 0;
        foreach (Peak dq in array) {
            num2 += (dq.GetValue() - num) * (dq.GetValue() - num);
        }

        num2 = Math.Sqrt(num2 / 20);
        int num3 = 0;
        double num4 = 0;
        foreach (Peak dq in array) {
            if (Math.Abs(dq.GetValue() - num) <= 3 * num2) {
                num4 += dq.GetValue();
                num3++;
            }
        }

        num4 /= num3;
        return num4;
    }

    /// <summary>
    /// Keeps the count highest cells in descending order. A cell replaces the last entry only when
    /// strictly larger and then bubbles up, so among equal scores the lower index stays ahead.
    /// Scores start at 0, so cells without votes never enter.
    /// </summary>
    private Peak[] FindPeaks(int count, IList<int> accumulator) {
        Peak[] array = new Peak[count];
        for (int i = 0; i < count; i++) {
            array[i] = new Peak();
        }

        int size = accumulator.Count;
        for (int i = 0; i < size; i++) {
            Peak peak = array[count - 1];
            if (accumulator[i] > peak.GetScore()) {
                peak.SetScore(accumulator[i]);
                peak.SetIndex(i);
                for (int j = count - 1; j > 0; j--) {
                    if (array[j].GetScore() <= array[j - 1].GetScore()) {
                        break;
                    }

                    peak = array[j];
                    array[j] = array[j - 1];
                    array[j - 1] = peak;
                }
            }
        }

        for (int i = 0; i < count; i++) {
            Peak peak = array[i];
            // Undoes the accumulator layout: index 3·angleCount + 230 gives 1 degree and distance
            // 3 plus distanceOffset.
            int num = peak.GetIndex() / angleCount;
            int num2 = peak.GetIndex() - num * angleCount;
            peak.SetValue(-45 + 0.2 * num2);
            peak.SetWeight(num + distanceOffset);
        }

        return array;
    }

    private void Accumulate(IEnumerable<BoundedIndices> tiles, IList<int> accumulator) {
        int y = GetBounds().Top;
        int bottom = GetBounds().Bottom;
        RowMarks marks = new RowMarks();
        Rectangle bounds = GetBounds();
        Point location = bounds.Location;
        foreach (BoundedIndices tile in tiles) {
            bounds = tile.GetBounds();
            Point location2 = bounds.Location;
            bounds = tile.GetBounds();
            int num = bounds.Width;
            bounds = tile.GetBounds();
            int num2 = bounds.Height;
            bounds = tile.GetBounds();
            // Tiles at the region top have no row above to join. Tiles at the region bottom skip
            // their last row, which has no row below.
            bool flag = bounds.Top == y;
            bounds = tile.GetBounds();
            bool flag2 = bounds.Bottom == bottom;
            if (flag2) {
                num2--;
            }

            for (int i = 0; i < num2; i++) {
                // A tile's last row cannot see the row below it, so its dark columns are stored in
                // marks under that absolute row. The first row of the next tile down then votes,
                // at the row above, for each marked column that is light. Upper tiles must come
                // first in the sequence, or those votes are lost.
                if (!flag && i == 0) {
                    marks.SelectRow(location2.Y - 1);
                    for (int j = 0; j < num; j++) {
                        if (marks.IsMarked(j + location2.X) && !IsDark(tile.GetIndices()[i * num + j])) {
                            Accumulate(j + location2.X - location.X, i - 1 + location2.Y - location.Y, accumulator);
                        }
                    }
                }

                if (!flag2 && i == num2 - 1) {
                    marks.SelectRow(location2.Y + i);
                    for (int j = 0; j < num; j++) {
                        if (IsDark(tile.GetIndices()[i * num + j])) {
                            marks.MarkCell(j + location2.X);
                        }
                    }
                } else {
                    for (int j = 0; j < num; j++) {
                        if (IsDark(tile.GetIndices()[i * num + j]) && !IsDark(tile.GetIndices()[(i + 1) * num + j])) {
                            Accumulate(j + location2.X - location.X, i + location2.Y - location.Y, accumulator);
                        }
                    }
                }
            }
        }
    }

    private void Accumulate(int x, int y, IList<int> accumulator) {
        double num = -45;
        int num2 = 0;
        while (num <= 45) {
            // Convert.ToInt32 rounds to nearest with halves to even, and the accumulator must hold
            // the largest distance row times angleCount.
            int num3 = Convert.ToInt32(y * cosTable[num2] - x * sinTable[num2] - distanceOffset);
            IList<int> cells = accumulator;
            int index = num3 * angleCount + num2;
            int index2 = index;
            int num4 = cells[index2];
            cells[index] = num4 + 1;
            num += 0.2;
            num2++;
        }
    }

    /// <summary>
    /// Per-row sets of marked columns, keyed by absolute row. MarkCell throws for a column already
    /// marked in the current row, and IsMarked is false before any row is selected.
    /// </summary>
    private sealed class RowMarks {
        private readonly Dictionary<int, Dictionary<int, object>> rows =
            new Dictionary<int, Dictionary<int, object>>();

        private Dictionary<int, object> currentRow;

        public void SelectRow(int row) {
            if (rows.ContainsKey(row)) {
                currentRow = rows[row];
            } else {
                currentRow = new Dictionary<int, object>();
                rows.Add(row, currentRow);
            }
        }

        public void MarkCell(int column) {
            currentRow.Add(column, null);
        }

        public bool IsMarked(int column) {
            return currentRow?.ContainsKey(column) == true;
        }
    }

    private sealed class Peak {
        private int score;

        private int index;

        private double value;

        private double weight;

        public int GetScore() {
            return score;
        }

        public void SetScore(int newScore) {
            score = newScore;
        }

        public int GetIndex() {
            return index;
        }

        public void SetIndex(int newIndex) {
            index = newIndex;
        }

        public double GetValue() {
            return value;
        }

        public void SetValue(double newValue) {
            value = newValue;
        }

        public double GetWeight() {
            return weight;
        }

        public void SetWeight(double newWeight) {
            weight = newWeight;
        }
    }
}
