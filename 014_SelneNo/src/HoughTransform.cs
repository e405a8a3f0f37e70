/*
 * Estimates skew with a Hough transform over angles from -45 to 45 degrees in 0.2 degree steps.
 * Each dark pixel whose lower neighbour is light casts one vote per angle into a flat histogram
 * indexed by rho * stepsCount + step. Chunks arrive as horizontal bands, so the last row of a band
 * stores its dark columns in an Accumulator and the first row of the next band completes them.
 * GetIntensivelyBright keeps the highest-voted cells and decodes their angle and distance, and
 * GetCalculationSkew averages the peak angles after dropping outliers around their median.
 */
using System;
using System.Collections.Generic;

internal sealed class HoughTransform : ArgbPixelProcessor2
{
    private static readonly double[] dgsin;
    private static readonly double[] dgcos;
    private static readonly int stepsCount;
    private readonly double minLenghtForRho;
    private double delta = 0;

    /// <summary>
    /// CalcHist repeats the same -45 plus 0.2 accumulation in doubles, so its step count matches
    /// stepsCount and every step indexes these tables.
    /// </summary>
    static HoughTransform()
    {
        var angle = -45.0;
        List<double> sinList = new List<double>();
        List<double> cosList = new List<double>();
        int tempStepsCount = 0;

        while (angle <= 45)
        {
            tempStepsCount++;
            var r = angle * System.Math.PI / 180;
            sinList.Add(System.Math.Sin(r));
            cosList.Add(System.Math.Cos(r));

            angle += 0.2;
        }

        dgsin = sinList.ToArray();
        dgcos = cosList.ToArray();
        stepsCount = tempStepsCount;
    }

    public HoughTransform(SelneNo.RasterImage pic, SelneNo.Rectangle bounds) : base(pic, bounds)
    {
        var bounds1 = GetBounds();
        // Subtracting the negative bounds width from rho maps rho values down to minus the width
        // onto non-negative histogram rows.
        this.minLenghtForRho = -bounds1.Width;
    }

    public double GetCurrent()
    {
        return delta;
    }

    private void setSkewAngle(double deltaValue)
    {
        delta = deltaValue;
    }

    protected override bool RequiresFullRedraw()
    {
        return true;
    }

    protected override bool UseHtSortingForAngle()
    {
        return true;
    }

    /// <summary>
    /// Weighted sum of bits 16-23, 8-15 and 0-7; a gray of 128 in every channel scores 128 and
    /// counts as black, while 150 does not.
    /// </summary>
    private static bool IsBlack(int color)
    {
        return (
            (0.299 * ((color >> 16) & 0xFF)) +
            (0.587 * ((color >> 8) & 0xFF)) +
            (0.114 * ((color >> 0) & 0xFF)) < 140);
    }

    private static double GetCalculationSkew(HoughPeak[] tempData)
    {
        List<double> list = new List<double>(tempData.Length);
        foreach (var info in tempData)
        {
            list.Add(info.Angle());
        }

        list.Sort();

        // Median of the sorted angles: the middle value for an odd count, or the mean of the two
        // middle values for an even count.
        double median;
        if (tempData.Length % 2 != 0)
            median = list[tempData.Length / 2];
        else
            median = (list[(tempData.Length / 2)] + list[(tempData.Length / 2 - 1)]) / 2;

        double disp = 0;
        foreach (var info in tempData)
        {
            disp += ((info.Angle() - median) * (info.Angle() - median));
        }

        disp = System.Math.Sqrt(disp / 20);

        // Only angles within three spreads of the median are averaged. Angles 1.0, 1.2, 1.2, 1.4
        // and 10 give median 1.2 and spread sqrt(77.52 / 20) ≈ 1.97, so the limit is about 5.9, 10
        // is dropped and the result is 1.2.
        int count = 0;
        double tempCalcSkewAngle = 0;
        foreach (var info in tempData)
        {
            if (System.Math.Abs(info.Angle() - median) <= 3 * disp)
            {
                tempCalcSkewAngle += info.Angle();
                count++;
            }
        }

        tempCalcSkewAngle /= count;

        return tempCalcSkewAngle;
    }

    /// <summary>
    /// Keeps the intensivyLinesCount cells with the most votes, in descending order. A cell enters
    /// only when it beats the current last slot, and it then moves up while it has more votes than
    /// its predecessor, so on ties the earlier index stays ahead.
    /// </summary>
    private HoughPeak[] GetIntensivelyBright(int intensivyLinesCount, IList<int> hystogram)
    {
        HoughPeak[] data = new HoughPeak[intensivyLinesCount];
        for (int i = 0; i < intensivyLinesCount; i++)
        {
            data[i] = new HoughPeak();
        }
        int val = 0;
        int n = hystogram.Count;
        for (int i = 0; i < n; i++)
        {
            var v = data[intensivyLinesCount - 1];
            val = hystogram[i];
            if (val > v.Votes())
            {
                v.SetVotes(hystogram[i]);
                v.SetIndex(i);
                for (int j = intensivyLinesCount - 1; j > 0; j--)
                {
                    if (data[j].Votes() <= data[j - 1].Votes())
                        break;
                    v = data[j];
                    data[j] = data[j - 1];
                    data[j - 1] = v;
                }
            }
        }

        for (int i = 0; i < intensivyLinesCount; i++)
        {
            var v = data[i];
            // Splits the flat index back into a row and an angle step: with stepsCount 451, index
            // 1000 gives roNum 2 and tetaNum 98, so the angle is -25.4 and the distance is 2 plus
            // minLenghtForRho.
            int roNum = (int)(v.Index() / stepsCount);
            int tetaNum = v.Index() - (int)(roNum * stepsCount);
            v.SetAngle(-45 + 0.2 * tetaNum);
            v.SetDistance(roNum + minLenghtForRho);
        }

        return data;
    }

    /// <summary>
    /// Coordinates passed to CalcHist are relative to the bounds origin, and the image's bottom row
    /// never votes.
    /// </summary>
    private void CalcBytePerPixelbyteAndContourHyst(IEnumerable<PixelRow> chunks, IList<int> hyst)
    {
        SelneNo.Point chunkLoc = default(SelneNo.Point);
        var tbBounds = GetBounds();
        int x;
        int y;

        Accumulator sabTSet = new Accumulator();

        var globalStartX = tbBounds.Location;
        foreach (var chunk in chunks)
        {
            var chunkBound = chunk.GetBounds();
            chunkLoc = chunkBound.Location;
            int chank_width = chunkBound.Width;
            int chunk_height = chunkBound.Height;
            bool top = chunkBound.Top == globalStartX.Y;
            int bottom = chunkBound.Bottom;
            tbBounds = GetBounds();
            bool isLastRow = bottom == tbBounds.Bottom;
            // The image's final row has no row below it to compare with, so it is skipped.
            if (isLastRow)
                chunk_height--;

            for (y = 0; y < chunk_height; y++)
            {
                // On the first row of a band below the top, columns that were stored as dark for
                // the previous band's last row now have their lower neighbour. A light pixel here
                // completes the edge, and the vote is cast at row y - 1.
                if (!top && y == 0)
                {
                    sabTSet.SelectRow(chunkLoc.Y - 1);
                    for (x = 0; x < chank_width; x++)
                    {
                        if (sabTSet.HasColumn(x + chunkLoc.X) && !IsBlack(chunk.GetBuffer()[y * chank_width + x]))
                        {
                            CalcHist(x + chunkLoc.X - globalStartX.X, y - 1 + chunkLoc.Y - globalStartX.Y, hyst);
                        }
                    }
                }

                // The last row of a band cannot see the next band, so its dark columns are saved
                // under their absolute row until the next band starts.
                if (!isLastRow && y == chunk_height - 1)
                {
                    sabTSet.SelectRow(chunkLoc.Y + y);
                    for (x = 0; x < chank_width; x++)
                    {
                        if (IsBlack(chunk.GetBuffer()[y * chank_width + x]))
                        {
                            sabTSet.AddColumn(x + chunkLoc.X);
                        }
                    }
                }
                else
                {
                    for (x = 0; x < chank_width; x++)
                    {
                        if (IsBlack(chunk.GetBuffer()[y * chank_width + x]) && !IsBlack(chunk.GetBuffer()[(y + 1) * chank_width + x]))
                        {
                            CalcHist(x + chunkLoc.X - globalStartX.X, y + chunkLoc.Y - globalStartX.Y, hyst);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rho is rounded by Convert.ToInt32. For x = 10, y = 20 at step 0 (-45 degrees), 20 * 0.707 +
    /// 10 * 0.707 ≈ 21.2, and with a width of 100 that is row 121, at index 121 * stepsCount; hyst
    /// must already cover every such index.
    /// </summary>
    private void CalcHist(int x, int y, IList<int> hyst)
    {
        double teta = -45;
        int step = 0;
        while (teta <= 45)
        {
            int ro = Convert.ToInt32(y * dgcos[step] - x * dgsin[step] - minLenghtForRho);
            var roTetaIndex = ro * stepsCount + step;
            hyst[roTetaIndex]++;
            teta += 0.2;
            step++;
        }
    }

    /// <summary>
    /// Stores, for each absolute row, the columns seen dark; SelectRow makes a row current and
    /// creates it on first use, and HasColumn matches nothing before the first SelectRow.
    /// </summary>
    private sealed class Accumulator
    {
        private System.Collections.Generic.Dictionary<int, object> reverse;
        private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, object>> map = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, object>>();

        public void SelectRow(int y)
        {
            if (map.ContainsKey(y))
            {
                reverse = map[y];
            }
            else
            {
                reverse = new System.Collections.Generic.Dictionary<System.Int32, Object>();
                map.Add(y, reverse);
            }
        }

        public void AddColumn(int x)
        {
            var v = this;
            v.reverse.Add(x, null);
        }

        public bool HasColumn(int x)
        {
            var v = this;
            if (v.reverse == null)
            {
                return false;
            }

            return v.reverse.ContainsKey(x);
        }
    }

    /// <summary>
    /// One histogram peak: its vote count and flat index are filled in while ranking, then its
    /// angle and distance are decoded from that index.
    /// </summary>
    private sealed class HoughPeak
    {
        private int intensivy;
        private int number;
        private double tran;
        private double ro;

        public int Votes()
        {
            var v = this;
            return v.intensivy;
        }

        public void SetVotes(int intensivy)
        {
            this.intensivy = intensivy;
        }

        public int Index()
        {
            var v = this;
            return v.number;
        }

        public void SetIndex(int number)
        {
            this.number = number;
        }

        public double Angle()
        {
            var v = this;
            return v.tran;
        }

        public void SetAngle(double tran)
        {
            this.tran = tran;
        }

        public double Distance()
        {
            var v = this;
            return v.ro;
        }

        public void SetDistance(double ro)
        {
            this.ro = ro;
        }
    }
}
