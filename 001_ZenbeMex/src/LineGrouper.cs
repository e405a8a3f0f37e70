/*
 * Groups words into RenderItems and later tidies a list of such items. GroupLines builds words
 * from pages and drawings and asks the TextExtractor for candidate word pairs. It then computes
 * the mean and spread of the dbsw gaps of dbsy-0 pairs and walks the pairs, attaching words to
 * items or fusing two items when CanJoin or CanMerge accept them. MergeLines sorts a list, folds
 * items that overlap the previous anchor into it, and sets aside repeats, passing both kinds to
 * buin. The gap statistics are instance fields, so they are computed before the pair loop and
 * replaced on every GroupLines call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class LineGrouper : IRenderer
{
    private readonly TextExtractor extractor;
    private float meanGap;
    /// <summary>
    /// This is the sample standard deviation (divisor count − 1) of the dbsw values averaged in
    /// meanGap. The join tests allow a gap to differ from meanGap by up to three of these.
    /// </summary>
    private double gapDeviation;

    public LineGrouper()
    {
        this.extractor = new TextExtractor();
    }

    public List<RenderItem> GroupLines(IEnumerable<PageItem> pages, IReadOnlyList<DrawingElement> drawings, in RefCache<RenderOptions3> options)
    {
        WordFactory factory = new WordFactory();
        // Maps each word seen so far to the item that currently holds it; many words can share one
        // item.
        Dictionary<Word, RenderItem> itemsByWord = new Dictionary<Word, RenderItem>();
        IReadOnlyList<LayoutElement2> pairs;
        List<Word> words = factory.cjau(pages, drawings, options.dxrs()).ToList();
        pairs = this.extractor.bqur(words, options);
        // This must run before the loop, because CanJoin and CanMerge read meanGap and
        // gapDeviation.
        this.ComputeGapStatistics(pairs);
        foreach (LayoutElement2 pair in pairs)
        {
            // When neither word is known yet, each gets its own item, and the two items are then
            // tested for merging below.
            if (!itemsByWord.ContainsKey(pair.dbsu()) && !itemsByWord.ContainsKey(pair.dbsv()))
            {
                itemsByWord.Add(pair.dbsu(), new RenderItem(pair.dbsu()));
                itemsByWord.Add(pair.dbsv(), new RenderItem(pair.dbsv()));
            }

            // Only the second word has an item, so the first word either joins it or starts its
            // own item. continue skips the merge test, since only one item is involved.
            if (!itemsByWord.ContainsKey(pair.dbsu()))
            {
                RenderItem secondItem = itemsByWord[pair.dbsv()];
                if (this.CanJoin(pair.dbsu(), secondItem, pair))
                {
                    secondItem.dgbe(pair.dbsu());
                    itemsByWord.Add(pair.dbsu(), secondItem);
                }
                else
                {
                    itemsByWord.Add(pair.dbsu(), new RenderItem(pair.dbsu()));
                }
                continue;
            }

            if (!itemsByWord.ContainsKey(pair.dbsv()))
            {
                RenderItem firstItem = itemsByWord[pair.dbsu()];
                if (this.CanJoin(pair.dbsv(), firstItem, pair))
                {
                    firstItem.dgbe(pair.dbsv());
                    itemsByWord.Add(pair.dbsv(), firstItem);
                }
                else
                {
                    itemsByWord.Add(pair.dbsv(), new RenderItem(pair.dbsv()));
                }
                continue;
            }

            RenderItem target = itemsByWord[pair.dbsu()];
            RenderItem source = itemsByWord[pair.dbsv()];
            // Both words already have items. Nothing happens if they are the same object;
            // otherwise the second item is absorbed into the first when CanMerge allows it.
            if (ReferenceEquals(target, source) || !this.CanMerge(target, source, pair))
            {
                continue;
            }

            target.dgbe(source);
            // Every word of the absorbed item is repointed to target, so that later pairs touching
            // those words find the merged item.
            foreach (Word word in source.dgbl())
            {
                itemsByWord[word] = target;
            }
        }

        // The HashSet drops the repeats caused by many words pointing at one item. The resulting
        // order follows the set's enumeration, not the order of the pairs.
        List<RenderItem> result = new List<RenderItem>(new HashSet<RenderItem>(itemsByWord.Values));
        foreach (Word word in this.extractor.bqur())
        {
            result.Add(new RenderItem(word));
        }
        return result;
    }

    public void MergeLines(LineList<RenderItem> lines, in RefCache<RenderOptions3> options)
    {
        // Each DelegateCache delegate is created on first use and kept in a static field, so every
        // later call and instance reuses it.
        lines.deio(LineGrouper.DelegateCache.RowComparer ?? (LineGrouper.DelegateCache.RowComparer = new Comparison<RenderItem>(LineGrouper.DelegateCache.Instance.eovh)));
        List<RenderItem> merged = new List<RenderItem>();
        RenderItem current = null;
        int i;
        for (i = 0; i < lines.deim().Count; i++)
        {
            RenderItem item = lines.deim()[i];
            if (current == null)
            {
                current = item;
                continue;
            }

            // A folded item is absorbed into the anchor but does not become the new anchor, so
            // several following items can fold into the same one.
            if (!(item.dgbe().Top > current.dgbe().Bottom) && !LineGrouper.AreCentersClose(item, current, options.dxrs()) && !item.dgbl().Any(LineGrouper.DelegateCache.HasWords ?? (LineGrouper.DelegateCache.HasWords = new Func<Word, bool>(LineGrouper.DelegateCache.Instance.eovh))) && !item.dgbk())
            {
                current.dgbe(item);
                merged.Add(item);
            }
            else if (item.dgbk() && Geometry.boiq(current.dgbf(), item.dgbf(), false) && current.ToString().Equals(item.ToString(), StringComparison.Ordinal))
            {
                merged.Add(item);
            }
            else
            {
                current = item;
            }
        }

        // Collected items reach lines.buin only after the walk over deim() has finished.
        for (i = 0; i < merged.Count; i++)
        {
            lines.buin(merged[i]);
        }
    }

    /// <summary>
    /// A center is the rectangle's midpoint: X 10, Width 20, Y 0 and Height 8 give (20, 4).
    /// </summary>
    private static bool AreCentersClose(RenderItem first, RenderItem second, ByteSpan<RenderOptions3> options)
    {
        RectangleF firstBounds = first.dgbe();
        RectangleF secondBounds = second.dgbe();
        PointF firstCenter = new PointF(firstBounds.X + firstBounds.Width / 2f, firstBounds.Y + firstBounds.Height / 2f);
        PointF secondCenter = new PointF(secondBounds.X + secondBounds.Width / 2f, secondBounds.Y + secondBounds.Height / 2f);
        return Geometry.boiq(firstCenter, secondCenter, options);
    }

    private static bool IsOnLineGrid(Word word, RenderItem item)
    {
        // For dgbi 12 and tops 25 apart this gives 2.083, whose distance 0.083 from a whole number
        // is checked by cvlk at 0.2. Even then, the top or the bottom must lie within 1.1 × dgbi.
        float lines = System.Math.Abs(word.bpkh().Top - item.dgbe().Top) / item.dgbi();
        if (FloatCompare.cvlk((double)(lines - (float)System.Math.Round(lines)), 0.0, 0.20000000298023224))
        {
            if (System.Math.Abs(word.bpkh().Top - item.dgbe().Top) <= item.dgbi() * 1.1f)
            {
                return true;
            }

            return System.Math.Abs(word.bpkh().Bottom - item.dgbe().Bottom) <= item.dgbi() * 1.1f;
        }

        return false;
    }

    private static float VerticalGap(RectangleF first, RectangleF second)
    {
        // A positive result is the empty space between the rectangles and a negative one is their
        // overlap. Spans 30–40 and 5–15 give max(30−15, 5−40) = 15, while spans 0–10 and 5–15 give
        // −5.
        return (float)System.Math.Max(first.Top - second.Bottom, second.Top - first.Bottom);
    }

    private static bool AreSpacingsCompatible(RenderItem first, RenderItem second)
    {
        if (!first.dgbj() && !second.dgbj())
        {
            return true;
        }

        // When exactly one item has dgbj, the other's top becomes a line number on that item's
        // grid. It must be near a whole number from 0 to second.dgbm() + 1, and the bound uses
        // second whichever item owns the grid.
        if (first.dgbj() != second.dgbj())
        {
            float index;
            if (first.dgbj())
            {
                index = LineGrouper.LineIndex(second.dgbe().Top, first.dgbe().Top, first.dgbi());
            }
            else
            {
                index = LineGrouper.LineIndex(first.dgbe().Top, second.dgbe().Top, second.dgbi());
            }

            float lineIndex = index;
            return FloatCompare.cvlk((double)System.Math.Abs(lineIndex - (int)System.Math.Round(lineIndex)), 0.0, 0.20000000298023224) && System.Math.Round(lineIndex) >= 0.0 && System.Math.Round(lineIndex) <= second.dgbm() + 1;
        }

        // The spacing ratio and the top offset, measured in first's dgbi, must be near whole
        // numbers. A single word-to-word distance must then be about one dgbi of each item, which
        // only passes for nearly equal spacings: 12 and 12.5 with distance 12.2 give 1.017 and
        // 0.976.
        double spacingRatio = System.Math.Max(first.dgbi(), second.dgbi()) / System.Math.Min(first.dgbi(), second.dgbi());
        double lineOffset = System.Math.Abs((first.dgbe().Top - second.dgbe().Top) / first.dgbi());
        RenderItem[] ordered = new RenderItem[] { first, second }
            .OrderBy(LineGrouper.DelegateCache.ItemKey ?? (LineGrouper.DelegateCache.ItemKey = new Func<RenderItem, float>(LineGrouper.DelegateCache.Instance.eovh)))
            .ToArray();
        // First and Last throw InvalidOperationException if an item has no words.
        PointF centre = PointHelper.demd(ordered[0].dgbl()
            .OrderBy(LineGrouper.DelegateCache.WordKeyLast ?? (LineGrouper.DelegateCache.WordKeyLast = new Func<Word, float>(LineGrouper.DelegateCache.Instance.eovi)))
            .Last().bpkh());
        float lastY = centre.Y;
        centre = PointHelper.demd(ordered[1].dgbl()
            .OrderBy(LineGrouper.DelegateCache.WordKeyFirst ?? (LineGrouper.DelegateCache.WordKeyFirst = new Func<Word, float>(LineGrouper.DelegateCache.Instance.eovj)))
            .First().bpkh());
        float distance = centre.Y - lastY;
        return FloatCompare.cvlk(spacingRatio, System.Math.Round(spacingRatio), 0.1) && FloatCompare.cvlk(lineOffset, System.Math.Round(lineOffset), 0.2) && FloatCompare.cvlk((double)(distance / first.dgbi()), 1.0, 0.1) && FloatCompare.cvlk((double)(distance / second.dgbi()), 1.0, 0.1);
    }

    private static float LineIndex(float top, float origin, float spacing)
    {
        // The origin line counts as 1: origin 100, spacing 12 and top 136 give 36 / 12 + 1 = 4.
        return (top - origin) / spacing + 1f;
    }

    private static float EffectiveHeight(RenderItem item)
    {
        // The negated comparison is also true for zero, negative or NaN dgbi, and all three fall
        // back to the bounds height.
        if (!(item.dgbi() > 0f))
        {
            return item.dgbe().Height;
        }

        return item.dgbi();
    }

    private void ComputeGapStatistics(IEnumerable<LayoutElement2> pairs)
    {
        int count = 0;
        float sum = 0f;
        foreach (LayoutElement2 pair in pairs)
        {
            if ((int)pair.dbsy() == 0)
            {
                count++;
                sum += pair.dbsw();
            }
        }

        // With no dbsy-0 pair this is 0 / 0 = NaN, and with exactly one pair the deviation below
        // is NaN. Comparisons with NaN are false, so the dbsy-0 branches of CanJoin and CanMerge
        // then never accept.
        this.meanGap = sum / count;
        float squares = 0f;
        foreach (LayoutElement2 pair in pairs)
        {
            if ((int)pair.dbsy() == 0)
            {
                squares += (float)System.Math.Pow(pair.dbsw() - this.meanGap, 2.0);
            }
        }

        this.gapDeviation = System.Math.Sqrt(squares / (count - 1));
    }

    private bool CanJoin(Word word, RenderItem item, LayoutElement2 pair)
    {
        if ((int)pair.dbsy() == 0)
        {
            float gap = LineGrouper.VerticalGap(word.bpkh(), item.dgbe());
            float height = LineGrouper.EffectiveHeight(item);
            float minHeight = System.Math.Min(height, word.bpkh().Height);
            // Flooring widens the allowed difference: meanGap 4, deviation 1 and gap 6.8 give
            // floor(2.8) = 2 ≤ 3, and differences just under 4 also pass.
            if (FloatCompare.cvlk((double)word.bpkg(), (double)item.dgbg(), 1.0) && LineGrouper.IsOnLineGrid(word, item) && System.Math.Floor((double)System.Math.Abs(this.meanGap - gap)) <= 3.0 * this.gapDeviation && gap < minHeight * 5f)
            {
                return true;
            }
        }
        else if (FloatCompare.cvlk((double)word.bpkg(), (double)item.dgbg(), 1.0) && pair.dbsx() <= 0.75f)
        {
            return true;
        }

        return false;
    }

    private bool CanMerge(RenderItem first, RenderItem second, LayoutElement2 pair)
    {
        if (first.dgbh() != second.dgbh())
        {
            return false;
        }

        // Any intersection whose boiq value exceeds 0.5 merges on its own; RectangleF.Intersect
        // yields an empty rectangle when the bounds do not overlap.
        if (Geometry.boiq(RectangleF.Intersect(first.dgbe(), second.dgbe())) > 0.5f)
        {
            return true;
        }

        if ((int)pair.dbsy() == 0)
        {
            float gap = LineGrouper.VerticalGap(first.dgbe(), second.dgbe());
            float minHeight = System.Math.Min(LineGrouper.EffectiveHeight(first), LineGrouper.EffectiveHeight(second));
            // This branch uses the same meanGap, deviation and five-heights tests as CanJoin, with
            // AreSpacingsCompatible taking the place of the grid test.
            if (LineGrouper.AreSpacingsCompatible(first, second) && FloatCompare.cvlk((double)first.dgbg(), (double)second.dgbg(), 1.0) && System.Math.Floor((double)System.Math.Abs(this.meanGap - gap)) <= 3.0 * this.gapDeviation && gap < minHeight * 5f)
            {
                return true;
            }
        }
        else
        {
            bool sameSize = FloatCompare.cvlk((double)first.dgbg(), (double)second.dgbg(), 2.0);
            bool sameTop = FloatCompare.cvlk((double)first.dgbe().Y, (double)second.dgbe().Y, 0.20000000298023224);
            if ((sameSize || sameTop) && pair.dbsx() <= 0.75f)
            {
                return true;
            }
        }

        return false;
    }

    List<RenderItem> IRenderer.Render(IEnumerable<PageItem> pages, IReadOnlyList<DrawingElement> drawings, in RefCache<RenderOptions3> options)
    {
        return this.GroupLines(pages, drawings, options);
    }

    void IRenderer.RenderTo(LineList<RenderItem> lines, in RefCache<RenderOptions3> options)
    {
        this.MergeLines(lines, options);
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// The static constructor creates this instance before any of the cached delegates bound to
        /// its methods can be built.
        /// </summary>
        public static readonly LineGrouper.DelegateCache Instance;
        public static Comparison<RenderItem> RowComparer;
        public static Func<Word, bool> HasWords;
        public static Func<RenderItem, float> ItemKey;
        public static Func<Word, float> WordKeyLast;
        public static Func<Word, float> WordKeyFirst;
        static DelegateCache()
        {
            LineGrouper.DelegateCache.Instance = new LineGrouper.DelegateCache();
        }

        public DelegateCache()
        {
        }
    }
}
