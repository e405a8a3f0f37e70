/*
 * Shaping engine whose counts, measurements and clusters all come from one GlyphClusterCache built
 * from the given shaper factory. Counting methods first require a non-null run that has been
 * fixed. The split and join operations update the cache entries first, then refresh the values
 * stored on the runs. ClearClusters adds a size-dependent extension to the last glyph of every
 * cluster. FlushCharacters drops a run's cache entry. ResetCharacters does nothing.
 */
using System;

namespace ZenbeMex
{
    internal sealed class TextShapingRunner : ShapingEngineBase
    {
        private readonly GlyphClusterCache clusterCache;
        internal TextShapingRunner(ZenbeMex.Shaping.ITextShaperFactory textShaperFactory)
        {
            clusterCache = new GlyphClusterCache(textShaperFactory);
        }
        internal override int CountGlyphs(ExtentItem textRun)
        {
            // Throws ArgumentNullException for a null run and InvalidOperationException for a run
            // that is not fixed.
            EnsureFixed(textRun);
            return clusterCache.GetClusterCount(textRun);
        }
        internal override int CountCharacters(LayoutNode11 textRun)
        {
            EnsureFixed(textRun);
            return clusterCache.MeasureWidth(textRun);
        }

        internal override int CountGlyphsInRange(ExtentItem textRun, int startIndex, int length)
        {
            EnsureFixed(textRun);
            // A run with no clusters gives 0 without asking the cache to measure the range.
            if (HasNoClusters(textRun)) { return 0; }
            return clusterCache.MeasureRange(textRun, startIndex, length);
        }
        internal override int CountCharactersUpTo(LayoutNode11 textRun, int startIndex)
        {
            EnsureFixed(textRun);
            if (HasNoClusters(textRun)) { return 0; }
            return clusterCache.MeasureCluster(textRun, startIndex);
        }
        internal override void CopyAttributes(IMeasurable thisRun, IMeasurable nextRun, int splitIndex)
        {
            // Both runs must be LayoutNode11 instances, otherwise the casts throw.
            clusterCache.SplitEntry((LayoutNode11)thisRun, (LayoutNode11)nextRun, splitIndex);
            // The first run keeps fkvx minus the split index; with 10 and a split at 4 it becomes
            // 6.
            thisRun.ccis(thisRun.fkvx - splitIndex);
        }
        internal override void CopyGlyphs(ExtentItem thisTextRun, ExtentItem nextTextRun, int splitIndex)
        {
            clusterCache.SplitEntry(thisTextRun, nextTextRun, splitIndex);
            // After the split, each run's text is rebuilt from its own clusters.
            ZenbeMex.Shaping.Cluster[] list = clusterCache.GetClusters(thisTextRun);
            thisTextRun.exwy(ZenbeMex.Shaping.Cluster.GetString(list));

            ZenbeMex.Shaping.Cluster[] list2 = clusterCache.GetClusters(nextTextRun);
            nextTextRun.exwy(ZenbeMex.Shaping.Cluster.GetString(list2));
        }
        internal override void JoinGlyphs(ExtentItem firstSplit, ExtentItem secondSplit)
        {
            clusterCache.MergeEntries(firstSplit, secondSplit);
            // The cache entries are merged before the second run's fkvu is combined into the first
            // run.
            firstSplit.exwy(firstSplit.fkvu + secondSplit.fkvu);
        }
        internal override void LinkRanges(IMeasurable firstSplit, IMeasurable secondSplit)
        {
            clusterCache.MergeEntries((LayoutNode11)firstSplit, (LayoutNode11)secondSplit);
            // Reverses CopyAttributes: 6 and 4 add back to 10 on the first run.
            firstSplit.ccis(firstSplit.fkvx + secondSplit.fkvx);
        }
        internal override void ResetCharacters(LayoutNode11 diacriticReorderedTextRun)
        {
        }
        internal override void FlushCharacters(LayoutNode11 textRun)
        {
            clusterCache.Remove(textRun);
        }

        internal override char GetCharacter(LayoutNode11 fixedTextRun, int characterIndex)
        {
            ZenbeMex.Shaping.Cluster[] clusters = clusterCache.GetClusters(fixedTextRun);
            if (clusters.Length == 0) { return (char)0; }

            // characterIndex selects a cluster and must be below the cluster count; the result is
            // the first element that CharAppender.bnck returns for that cluster's first codepoint.
            return CharAppender.bnck(clusters[characterIndex].Codepoints[0])[0];
        }
        internal override ZenbeMex.Shaping.Cluster[] GetClusters(LayoutNode11 fixedTextRun)
        {
            return clusterCache.GetClusters(fixedTextRun);
        }
        internal override void ClearClusters(LayoutNode11 fixedTextRun)
        {
            ExtendLastGlyphs(fixedTextRun);
        }
        private static void EnsureFixed(LayoutNode11 run)
        {
            if (run == null) { throw new ArgumentNullException("run"); }
            if (!run.fkwi) { throw new InvalidOperationException("The run has not been fixed."); }
        }
        private void ExtendLastGlyphs(LayoutNode11 fixedTextRun)
        {
            int textSize = fixedTextRun.bipl();
            // A zero text size leaves the glyphs unchanged.
            if (textSize == 0) return;
            ZenbeMex.Shaping.Cluster[] clusters = clusterCache.GetClusters(fixedTextRun);

            int i;

            float unitsPerEm = fixedTextRun.fasd().dsas().ejkt();

            int em = fixedTextRun.fasd().dsas().ejko().clba();
            // The extension scales doru(textSize) by em over the font's units per em and truncates
            // to short; values of 12, 200 and 1000 give 2 (2.4 truncated).
            short extension = (short)(UnitConverter4.doru(textSize) * em / unitsPerEm);

            foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
            {
                // Only the last glyph of each cluster is replaced, so every cluster needs at least
                // one glyph.
                i = cluster.Glyphs.Length - 1;
                KerningGlyph glyph = new KerningGlyph(cluster.Glyphs[i],
                    extension);
                // The wrapped glyph is written back into the cluster's own Glyphs array.
                cluster.Glyphs[i] = glyph;
            }
        }
        private bool HasNoClusters(LayoutNode11 fixedTextRun)
        {
            return clusterCache.GetClusters(fixedTextRun).Length == 0;
        }
    }
}
