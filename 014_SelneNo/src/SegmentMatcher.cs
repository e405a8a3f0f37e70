/*
 * Applies class-based adjustments to a pair of glyphs. TryFindNext checks that the glyph at index
 * is covered and finds the next glyph not skipped by RuleEvaluator.ShouldSkip. It then looks up
 * both glyphs' classes. ApplyPair applies the stored values for that class pair and advances
 * index.
 */
using System;

internal sealed class SegmentMatcher : GlyphStep
{
    private ClassPairTable table;
    private RecordBase2 record;

    internal SegmentMatcher(ClassPairTable table, RecordBase2 record)
    {
        this.table = table;
        this.record = record;
    }

    public bool TryFindNext(ScanSource source, ref int index)
    {
        if (this.table.GetCoverage().IndexOf(source.GetItem(index).GetGlyphId()) == -1)
        {
            return false;
        }
        int next = index;
        do
        {
            next++;
            if (next == source.GetCount())
            {
                return false;
            }
        }
        while (RuleEvaluator.ShouldSkip(source.GetItem(next).GetGlyphId(), source.GetFont().GetTables().GetGlyphClasses(), this.record, this.record.GetAttribute()));
        int firstClass = this.table.GetFirstClassDef().GetClass(source.GetItem(index).GetGlyphId());
        // A covered first glyph must have a class, so -1 here throws, while a second glyph without
        // a class just means no match.
        if (firstClass == -1)
        {
            throw new PipelineException(string.Format(StringTable.GetString(1522872093), source.GetItem(index).GetGlyphId()));
        }
        int secondClass = this.table.GetSecondClassDef().GetClass(source.GetItem(next).GetGlyphId());
        if (secondClass == -1)
        {
            return false;
        }
        if ((firstClass < this.table.GetFirstClassCount()) && (secondClass < this.table.GetSecondClassCount()))
        {
            return this.ApplyPair(source, ref index, firstClass, secondClass, next);
        }
        return false;
    }

    private bool ApplyPair(ScanSource source, ref int index, int firstClass, int secondClass, int next)
    {
        bool flag = false;
        SourcePair pair = this.table.GetClassRecords()[firstClass].GetValues()[secondClass];
        if (this.table.GetFirstValueFormat() != 0)
        {
            RuleEvaluator.ApplyValue(pair.GetFirst(), source.GetItem(index).GetPosition(), source);
            if (!flag)
            {
                flag = true;
            }
        }
        if (this.table.GetSecondValueFormat() != 0)
        {
            // The second value is applied at the second glyph's position.
            RuleEvaluator.ApplyValue(pair.GetSecond(), source.GetItem(next).GetPosition(), source);
            if (!flag)
            {
                flag = true;
            }
            // When a second value is applied, index moves past the second glyph. When only the
            // first is applied, index stops on the second glyph so it can begin the next pair.
            // With both formats zero, nothing applies and index is unchanged.
            next++;
        }
        if (flag)
        {
            index = next;
        }
        return flag;
    }
}
