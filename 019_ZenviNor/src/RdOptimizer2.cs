using System.Linq;
using ZenviNor.CadExceptions;
using ZenviNor.ImageOptions;

/// <summary>
/// Chooses a quality per frame so that the summed bitrate stays within a budget while the summed
/// difference cost is smallest, using dynamic programming over a frame-by-bitrate table. Optimize
/// seeds frame 0, extends each reachable cell of the previous frame with every allowed quality
/// column, then hands the table to FindBestBitrate, which runs Backtrack from the highest usable
/// bitrate. The tables are set up only in the constructor and are never reset, so each instance
/// serves one optimization.
/// </summary>
internal sealed class RdOptimizer2
{
    private readonly int frameCount;
    private readonly int maxBitrate;
    private readonly ZenviNor.ImageOptions.RdOptimizerSettings settings;

    /// <summary>
    /// costs[frame][b] is the least total difference cost that reaches exactly bitrate b after that
    /// frame, with int.MaxValue meaning not yet reached; qualities holds the quality picked for
    /// that cell, 0 when none was picked.
    /// </summary>
    private readonly int[][] costs;
    private readonly int[][] qualities;

    public RdOptimizer2(int frameCount, int maxBitrate, ZenviNor.ImageOptions.RdOptimizerSettings rdSettings)
    {
        this.frameCount = frameCount;
        this.maxBitrate = maxBitrate;
        this.costs = new int[frameCount][];

        for (int frame = 0; frame < frameCount; ++frame)
        {
            this.costs[frame] = new int[maxBitrate + 1];
        }

        ArrayFiller.Fill(this.costs, int.MaxValue);
        this.qualities = new int[frameCount][];

        for (int frame = 0; frame < frameCount; ++frame)
        {
            this.qualities[frame] = new int[maxBitrate + 1];
        }

        this.settings = rdSettings;
    }

    public int Optimize(Histogram2 optimizerFrame, DoubleGrid iyuvFrame, int[][] qualityRange)
    {
        int[][] bitRatesPerFrameQuality = optimizerFrame.Cells, bitRatesPerFrameQualityDiff;

        bitRatesPerFrameQualityDiff = iyuvFrame.ScaleToFit();
        this.InitializeFirstFrame(bitRatesPerFrameQuality, bitRatesPerFrameQualityDiff, qualityRange);
        int maxMaxBitrateIter = this.maxBitrate;
        int[] qualityValue;
        int curQOffset, prevQOffset, newQOffset;
        int frameCount = bitRatesPerFrameQualityDiff.GetLength(0);
        int localRDOptPQualityRange = this.settings.MaxQ;
        qualityValue = new int[localRDOptPQualityRange];

        for (int tQ = 0; tQ < localRDOptPQualityRange; tQ++)
        {
            qualityValue[tQ] = MathUtils.IncrementIfBelow(tQ, localRDOptPQualityRange);
        }

        for (int frame = 1; frame < frameCount; ++frame)
        {
            // Row 0 of qualityRange gives each frame's lowest quality and row 1 its highest; both
            // are turned into columns of the bitrate and difference tables.
            int prevFrameQMin = MathUtils.DecrementOrZero(qualityRange[0][frame]);
            int prevFrameQMax = MathUtils.DecrementOrZero(qualityRange[1][frame]);

            for (curQOffset = 0; curQOffset <= maxMaxBitrateIter; ++curQOffset)
            {
                if (this.costs[frame - 1][curQOffset] == int.MaxValue)
                {
                    continue;
                }

                for (prevQOffset = prevFrameQMin; prevQOffset <= prevFrameQMax; prevQOffset++)
                {
                    // curQOffset is an accumulated bitrate and prevQOffset a quality column. For
                    // example, a previous cell at bitrate 5 with cost 10, extended by a column
                    // costing 3 bits with difference 4, gives cell 8 with cost 14, kept only if
                    // that is cheaper than what cell 8 already holds.
                    newQOffset = curQOffset + bitRatesPerFrameQuality[frame][prevQOffset];

                    if (newQOffset > maxMaxBitrateIter)
                    {
                        continue;
                    }

                    int newVal = bitRatesPerFrameQualityDiff[frame][prevQOffset] + this.costs[frame - 1][curQOffset];

                    if (newVal < this.costs[frame][newQOffset])
                    {
                        this.costs[frame][newQOffset] = newVal;
                        this.qualities[frame][newQOffset] = qualityValue[prevQOffset];
                    }
                }
            }
        }

        return this.FindBestBitrate(optimizerFrame, this.maxBitrate);
    }

    /// <summary>
    /// Walks from the last frame down, taking the quality recorded at the remaining bitrate
    /// (settings.MinQ where none was recorded) and subtracting that frame's bitrate for it; once
    /// the remainder leaves the table range, the frame keeps quality 0.
    /// </summary>
    public int[] Backtrack(int bitRate, Histogram2 optimizerFrame)
    {
        if (bitRate < 0)
        {
            return null;
        }

        int[] quality = new int[this.frameCount];
        int curMaxBitRate = bitRate;

        for (int frame = this.frameCount - 1; frame >= 0; --frame)
        {
            if ((curMaxBitRate >= 0) && (curMaxBitRate <= this.maxBitrate))
            {
                quality[frame] = this.qualities[frame][curMaxBitRate] > 0 ? this.qualities[frame][curMaxBitRate] : this.settings.MinQ;
            }

            curMaxBitRate -= optimizerFrame.Cells[frame][MathUtils.DecrementOrZero(quality[frame])];
        }

        return quality;
    }

    private void InitializeFirstFrame(int[][] bitRatesPerFrameQuality, int[][] bitRatesPerFrameQualityDiff, int[][] qualityRange)
    {
        int frame = 0;

        for (int ft = MathUtils.DecrementOrZero(qualityRange[0][frame]);
            ft <= MathUtils.DecrementOrZero(qualityRange[1][frame]);
            ft++)
        {
            // A column is seeded only if its bitrate fits the budget and its difference beats what
            // that bitrate cell already holds.
            if ((bitRatesPerFrameQuality[0][ft] <= this.maxBitrate) &&
                (bitRatesPerFrameQualityDiff[frame][ft] < this.costs[0][bitRatesPerFrameQuality[0][ft]]))
            {
                this.costs[0][bitRatesPerFrameQuality[0][ft]] = bitRatesPerFrameQualityDiff[0][ft];
                this.qualities[0][bitRatesPerFrameQuality[0][ft]] = MathUtils.IncrementIfBelow(ft, this.settings.MaxQ);
            }
        }
    }

    private int FindBestBitrate(Histogram2 optimizerFrame, int md)
    {
        var frame = this.qualities.GetLength(0) - 1;

        // Tries budgets from maxBitrate down to 1 and stops at the first whose backtracked
        // qualities still sum within maxBitrate; bitrate 0 is never accepted, so reaching it
        // throws.
        for (; md > 0; md--)
        {
            if (this.qualities[frame][md] > 0)
            {
                int[] quality = this.Backtrack(md, optimizerFrame);

                if (quality != null)
                {
                    if (MathUtils.Sum(optimizerFrame.ReadValues(quality)) <= this.maxBitrate)
                    {
                        break;
                    }
                }
            }
        }

        if (md <= 0)
        {
            throw new DataMissmatchError("No solution found");
        }

        return md;
    }
}
