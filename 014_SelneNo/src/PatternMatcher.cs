/// <summary>
/// TryMatch first checks the glyph at index against the main node; a result of -1 means no match.
/// Otherwise the right node gives a row, and FindMatchingEntry walks that row's ComponentList in
/// order and returns the first entry whose three sequences all match. Extra indices are tested
/// forward from index + 1 against the right node, and indices backward from index - 1 against the
/// left node. Secondary indices are tested forward from index + GetExtraIndexCount() against the
/// spare node. A missing list or no matching entry gives false. Otherwise MatchWithSkips decides,
/// using the entry's extra index count and pairs.
/// </summary>
internal class PatternMatcher : InstructionPatternMatcher
{
    private Bundle bundle;

    internal PatternMatcher(Bundle bundle, BuildContext pageResources, IParseHandle contents, IGlyphSource jpxDecoderOptions)
        : base(pageResources, contents, jpxDecoderOptions)
    {
        this.bundle = bundle;
    }

    public override bool TryMatch(GlyphRun2 run, ref int index)
    {
        int num = bundle.GetMainNode().bwla(run.GetGlyph(index).aocb());
        if (num == -1)
        {
            return false;
        }

        int row = bundle.GetRightNode().brxe(run.GetGlyph(index).aocb());
        IndexTable2 entry = FindMatchingEntry(run, index, row);
        if (entry == null)
        {
            return false;
        }

        return MatchWithSkips(run, ref index, entry.GetExtraIndexCount(), entry.GetPairs());
    }

    protected IndexTable2 FindMatchingEntry(GlyphRun2 subStreamInfo, int idxBeginBox, int row)
    {
        ComponentList list = bundle[row];
        if (list == null)
        {
            return null;
        }

        IndexTable2[] array = list.ToArray();
        foreach (IndexTable2 entry in array)
        {
            if (!InstructionPatternMatcher.Matches(subStreamInfo, idxBeginBox + 1, entry.GetExtraIndices(), bundle.GetRightNode(), true))
            {
                continue;
            }

            if (!InstructionPatternMatcher.Matches(subStreamInfo, idxBeginBox - 1, entry.GetIndices(), bundle.GetLeftNode(), false))
            {
                continue;
            }

            if (!InstructionPatternMatcher.Matches(subStreamInfo, idxBeginBox + entry.GetExtraIndexCount(), entry.GetSecondaryIndices(), bundle.GetSpareNode(), true))
            {
                continue;
            }

            return entry;
        }

        return null;
    }

    private bool SkipMatched(GlyphRun2 inputStream, ref int idxBeginBox, IndexTable2 target)
    {
        int num = 0;
        int num2 = 0;
        if (target.GetPairCount() <= 0)
        {
            num2 = target.GetPairCount();
        }

        while (num < target.GetExtraIndexCount() && idxBeginBox < inputStream.GetCount())
        {
            while (ValueHelpers.IsMatch(inputStream.GetGlyph(idxBeginBox).aocb(), inputStream.GetFont().__nbbeb583b77494f4af8a3e378().bpbc(), bule, bule.bffm()))
            {
                idxBeginBox++;
                if (idxBeginBox == inputStream.GetCount())
                {
                    return true;
                }
            }

            int position = idxBeginBox;
            bool flag = false;
            if (num2 < target.GetPairCount() && num == target.GetPair(num2).ccit())
            {
                flag = bulf.__n2e54413fcaac66de6108c4d9(bulg, target.GetPair(num2).cciu()).__n2d5483f1c28249258d250500(inputStream, ref idxBeginBox, idxBeginBox + target.GetExtraIndexCount());
                num2++;
            }

            if (!flag)
            {
                idxBeginBox++;
                num++;
            }
            else
            {
                num += idxBeginBox - position;
            }
        }

        return true;
    }
}
