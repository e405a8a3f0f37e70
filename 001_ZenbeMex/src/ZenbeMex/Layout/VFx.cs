/// <summary>
/// Decides whether a table row or paragraph run can be split at a break, and at which paragraph.
/// CanSplitRow walks a row's cells and recurses into nested rows. TrySplit passes the paragraph
/// chosen by FindSplitParagraph, with a target node, to SplitParagraph. NeedsSplit adds a height
/// test for cells of continued rows. The feature switch class reports false on every call.
/// </summary>
internal static class LayoutFeatureSwitch
{
    internal static bool IsEnabled()
    {
        return false;
    }
}
namespace ZenbeMex.Layout
{
    using ZenbeMex;
    using ZenbeMex.Internal;
    using ZenbeMex.Layout.Core;
    using ZenbeMex.Layout.RowSplitting;
    using ZenbeMex.Tables;
    internal sealed class ColumnParagraphRowSplitter : RowSplitterBase
    {
        public ColumnParagraphRowSplitter()
        {
        }
        internal static bool CanSplitRow(RowLayout row)
        {
            // A temporary splitter is created only to reach the instance IsSupportedContainer
            // check for the first cell.
            if (!new ColumnParagraphRowSplitter().IsSupportedContainer(row.FirstCell()))
            {
                return false;
            }

            bool canSplit = false;
            for (CellLayout cell = row.FirstCell(); cell != null; cell = (CellLayout)cell.NextSibling())
            {
                LayoutNode content = RowSplitHelper.GetFirstContent(cell);
                // A cell with no content rejects the whole row, even if an earlier cell was
                // checked.
                if (content == null)
                {
                    return false;
                }

                if (content.Kind() == LayoutKind.Row)
                {
                    canSplit = ColumnParagraphRowSplitter.CanSplitRow((RowLayout)content);
                }
                else
                {
                    canSplit = FindSplitParagraph((ParagraphLayout)content) != null;
                }

                // The loop stops at the first cell that can split, so the row splits if any cell
                // yields a split paragraph; a cell that cannot split only overwrites an earlier
                // false.
                if (canSplit)
                {
                    break;
                }
            }

            return canSplit;
        }
        internal override bool IsSupportedContainer(ContainerLayout container)
        {
            // Columns always qualify, cells and text boxes only when their format allows breaking,
            // and notes only when the enclosing section has exactly one column.
            switch (container.Kind())
            {
                case LayoutKind.Column:
                    return true;
                case LayoutKind.Cell:
                    return ((StoryLayout)container).Format().AllowBreak();
                case LayoutKind.Note:
                    return ((ColumnLayout)container.Ancestor(LayoutKind.Column)).SectionLayout().PageSetup().ColumnCount() == 1;
                case LayoutKind.TextBox:
                    return ((StoryLayout)container).Format().AllowBreak();
                default:
                    return false;
            }
        }
        internal override bool TrySplit(LayoutNode node, bool force)
        {
            ParagraphLayout paragraph = node as ParagraphLayout;
            if (paragraph == null)
            {
                return false;
            }

            ParagraphLayout splitParagraph = ColumnParagraphRowSplitter.FindSplitParagraph(paragraph);
            if (splitParagraph == null)
            {
                return false;
            }

            LayoutNode target = node.NextNode();
            // When forced and the split paragraph is the last in its cell, the target moves from
            // inside the cell to the cell's container.
            if (((LayoutElement)splitParagraph).IsLastInCell() & force && target.Parent().Kind() == LayoutKind.Cell)
            {
                target = ((CellLayout)target.Parent()).Container();
            }

            return this.SplitParagraph(splitParagraph, target, force);
        }
        internal override bool NeedsSplit(bool force)
        {
            if (this.ShouldBreak(force))
            {
                return true;
            }

            // Without a requested break, a cell in a continued row still needs splitting when its
            // last two measured paragraphs exceed its height. int.MinValue marks an unmeasured
            // height. Example: heights 300 and 250 in a cell 500 tall give 550 > 500, so true.
            CellLayout cell = container as CellLayout;
            if (container.Story().AllowsRowSplit() && cell != null && cell.Container().IsContinued())
            {
                ParagraphLayout last = cell.LastChild() as ParagraphLayout;
                if (last != null && last.Height() != int.MinValue && last.Previous() != null && last.Previous().Height() != int.MinValue)
                {
                    LayoutBounds bounds = cell.Bounds();
                    int available = bounds.Bottom() - bounds.Top();
                    if (last.Height() + last.Previous().Height() > available)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        internal override bool AllowsSplit()
        {
            return true;
        }
        /// <summary>
        /// Returns null when widow control is off, or when the previous paragraph is empty, kept
        /// with this one without break permission, or kept together.
        /// </summary>
        private static ParagraphLayout FindSplitParagraph(ParagraphLayout paragraph)
        {
            BlockContainer parent = paragraph.Parent();
            if (!paragraph.Paragraph().Format().AllowsWidowControl())
            {
                return null;
            }

            ParagraphLayout previous = paragraph.PreviousParagraph();
            if (ColumnParagraphRowSplitter.IsUnsplittable(previous))
            {
                return null;
            }

            if (RowSplitterBase.IsKeptTogether(previous))
            {
                return null;
            }

            ParagraphLayout candidate = paragraph.SplitCandidate();
            // While the previous paragraph's layout is not final, only this paragraph's own split
            // candidate is offered, and only if breakable.
            if (!((LayoutElement)previous).Layout().IsFinal())
            {
                if (!ColumnParagraphRowSplitter.IsBreakable(candidate))
                {
                    return null;
                }
                else
                {
                    return candidate;
                }
            }

            // With a final layout, the next split candidate is preferred when it shares the
            // parent, is breakable and is not in a collapsed column. Otherwise the current
            // candidate is used.
            ParagraphLayout next = candidate.NextParagraph();
            if (next != null)
            {
                next = next.SplitCandidate();
            }

            if (next == null)
            {
                return candidate;
            }

            if ((object)next.Parent() != (object)parent)
            {
                return candidate;
            }

            if (ColumnParagraphRowSplitter.IsBreakable(next) && !ColumnParagraphRowSplitter.IsInCollapsedColumn(next))
            {
                return next;
            }
            else
            {
                return candidate;
            }
        }
        private static bool IsInCollapsedColumn(ParagraphLayout paragraph)
        {
            // Non-column parents and empty columns never count as collapsed.
            if (paragraph.Parent().Kind() != LayoutKind.Column || ((ColumnLayout)paragraph.Parent()).IsEmpty())
            {
                return false;
            }

            ColumnLayout column = (ColumnLayout)paragraph.Parent();
            int index = column.Index();
            int[] positions = column.SectionLayout().PageSetup().ColumnPositions();
            // Collapsed means the column starts where the previous one does on an unflipped page.
            // For example, positions {0, 400, 400} make column 2 collapsed.
            return !((BlockContainer)column.Page()).IsFlipped() && positions[index - 1] == positions[index];
        }
        private static bool IsBreakable(ParagraphLayout paragraph)
        {
            // A paragraph that cannot break itself still counts as breakable when it is the last
            // in its cell.
            return paragraph != null && (paragraph.CanBreak() || ((LayoutElement)paragraph).IsLastInCell());
        }
        private static bool IsUnsplittable(ParagraphLayout paragraph)
        {
            return paragraph.IsEmpty() || (paragraph.Previous().IsKeepWithNext() && !paragraph.Format().AllowBreak());
        }
    }
}
