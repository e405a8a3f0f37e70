/// <summary>
/// Merges a run of items into one entry when a rule matches. The first item's entry picks a group
/// of rules, and the candidates are tried in table order; the first that matches wins. A run with
/// no gaps has its first item replaced and the rest removed. A run with gaps keeps the items the
/// evaluator skips. In both cases position moves to just past the merged entry.
/// </summary>
internal sealed class SequenceMerger : GlyphStep
    {
        private MergeRuleTable ruleTable;
        private RecordBase2 owner;

        internal SequenceMerger(MergeRuleTable ruleTable, RecordBase2 owner)
        {
            this.ruleTable = ruleTable;
            this.owner = owner;
        }

        public bool TryMerge(ScanSource source, ref int position)
        {
            PaletteRecord3 match;
            int itemIndex;
            int removed;
            // An index of -1 means no rule starts with this item, so nothing changes.
            int ruleIndex = this.ruleTable.GetLookup().IndexOf(source.ItemAt(position).GetEntry());
            if (ruleIndex == -1)
            {
                return false;
            }
            bool hasGaps;
            // hasGaps describes the candidate that was returned, because the search stops at the
            // first success.
            match = this.FindMatch(source, position, ruleIndex, out hasGaps);
            if (match == null)
            {
                return false;
            }

            if (!hasGaps)
            {
                source.GetItems()[position] = new IndexedEntry3(match.GetSource());
                // For example, with position 4 and Count 3, item 4 is replaced, items 5 and 6 are
                // removed, and position becomes 5.
                source.GetItems().RemoveRange(position + 1, match.GetCount() - 1);
                position = position + 1;
            }
            else
            {
                source.GetItems()[position] = new IndexedEntry3(match.GetSource());
                itemIndex = position + 1;
                removed = 1;
                // For a match with gaps, skipped items are stepped over and kept, and only the
                // matched ones are removed. The loop starts at 1 and stops at Count, so it
                // removes Count-1 items, as the contiguous path does.
                while (removed < match.GetCount())
                {
                    // Items the evaluator skips under the current flags are stepped past and kept.
                    // The next item that is not skipped is the one removed.
                    while (RuleEvaluator.ShouldSkip(source.ItemAt(itemIndex).GetEntry(), source.GetContext().GetCurrent().GetFlags(), this.owner, this.owner.GetAttribute()))
                    {
                        itemIndex++;
                    }

                    source.GetItems().RemoveRange(itemIndex, 1);
                    removed++;
                }

                position = position + 1;
            }

            return true;
        }

        private PaletteRecord3 FindMatch(ScanSource source, int position, int ruleIndex, out bool hasGaps)
        {
            hasGaps = false;
            ItemList candidates = this.ruleTable[ruleIndex];
            bool reverse = false;
            foreach (PaletteRecord3 candidate in candidates.ToItemArray())
            {
                // Matching starts one past position, because the lookup has already matched the
                // first item.
                if (SequenceMatcherBase.MatchSequence(source, position + 1, candidate.GetValues(), !reverse, true, this.owner, this.owner.GetAttribute(), out hasGaps))
                {
                    return candidate;
                }
            }

            return null;
        }
    }
