/*
 * Lays out a note that sits in a layout column according to its section's endnote position, which
 * is either end of section or end of document. It overrides the NoteLayoutHandler hooks for
 * available height, restart, new-page handling and invalidation. An unattached note is anchored to
 * a target column. That column is the first column of a single-column section, or else the first
 * column whose first line holds a section-end mark. When the target is another column, a reference
 * is created in the page's endnote area. Invalidation marks the affected endnote blocks invalid
 * and removes the note from each block's layout.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Notes;

namespace ZenbeMex.Layout
{
    /// <summary>
    /// Places endnotes of a column according to the endnote position of its section.
    /// </summary>
    internal sealed class EndnoteLayoutHandler : NoteLayoutHandler
    {
        public EndnoteLayoutHandler()
        {
        }

        /// <summary>
        /// The result is MaxHeight minus the column's used height, the row's extra height and the
        /// note's height, clamped at zero. For example, 1000 - 700 - 50 - 300 gives -50, which
        /// clamps to 0. Only that zero case attaches or reattaches the note and returns true. A
        /// positive height returns false.
        /// </summary>
        protected override bool TryCalculateAvailableHeight(out int availableHeight)
        {
            LayoutColumn column = (LayoutColumn)Note.GetParent();
            // The column height is reset before GetUsedHeight is read, so the subtraction below
            // uses the value after the reset.
            column.ResetHeight(int.MinValue);
            int extraHeight = 0;
            // A column without a row subtracts no extra height.
            if (column.GetRow() != null)
            {
                extraHeight = column.GetRow().GetExtraHeight();
            }

            availableHeight = Math.Max(0, MaxHeight - column.GetUsedHeight() - extraHeight - Note.GetHeight());
            if (availableHeight == 0)
            {
                if (!Note.IsAttached())
                {
                    this.AttachToTargetColumn();
                }
                else
                {
                    Note.Reattach();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A restart needs all four conditions together: the note is an endnote, its footnote is
        /// continued, its height differs from StartHeight, and it is first on the page.
        /// </summary>
        protected override bool IsRestartRequired()
        {
            if (
                Note.GetKind() == LayoutEntityKind.Endnote &&
                ((NoteEntity)Note).GetFootnote().IsContinued() &&
                StartHeight != Note.GetHeight() &&
                this.IsFirstOnPage()
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moving to the target section is tried first and ends the step on success. A note that
        /// CanPlace rejects returns false. Otherwise the note is attached the first time and
        /// reattached on later passes.
        /// </summary>
        protected override bool ProcessAtNewPage()
        {
            if (this.TryMoveToTargetSection())
            {
                return true;
            }

            if (!this.CanPlace())
            {
                return false;
            }

            if (!Note.IsAttached())
            {
                this.AttachToTargetColumn();
            }
            else
            {
                Note.Reattach();
            }

            return true;
        }

        protected override void InvalidateNotes()
        {
            // An unattached note has no blocks to invalidate.
            if (!Note.IsAttached())
            {
                return;
            }

            LayoutColumn column = (LayoutColumn)Note.GetParent();
            SectionLayoutSettings settings = column.GetSection().GetSettings();
            EndnotePosition position = settings.GetEndnotePosition();

            if (position == EndnotePosition.EndOfSection)
            {
                LayoutSection section = column.GetSection();
                // When endnotes are suppressed and a target section exists, the endnotes belong to
                // that target section, so this section's blocks are left untouched.
                if (settings.IsEndnoteSuppressed() && section.GetTargetSection() != null)
                {
                    return;
                }

                NoteSpan firstSpan = null;
                NoteSpan lastSpan = null;
                // This walks this column and every following column, keeping the first span of the
                // first non-empty endnote list and the last span of the last one.
                for (LayoutColumn current = column; current != null; current = current.GetNextColumn())
                {
                    if (current.GetEndnotes() != null && !current.GetEndnotes().IsEmpty())
                    {
                        if (firstSpan == null)
                        {
                            firstSpan = current.GetEndnotes().GetFirstSpan();
                        }

                        lastSpan = current.GetEndnotes().GetLastSpan();
                    }
                }

                // Consecutive spans can share an owner block, so the list keeps each block once
                // and each block is invalidated only once.
                List<EndnoteBlock> blocks = new List<EndnoteBlock>();
                for (NoteSpan span = firstSpan; span != lastSpan.GetNext(); span = span.GetNext())
                {
                    EndnoteBlock block = (EndnoteBlock)span.GetOwner();
                    if (!blocks.Contains(block))
                    {
                        blocks.Add(block);
                    }
                }

                foreach (EndnoteBlock block in blocks)
                {
                    block.SetInvalid(true);
                    block.GetLayout().Remove(Note);
                }

                return;
            }

            if (position == EndnotePosition.EndOfDocument)
            {
                // At end of document, every block in this page's endnote area, from the first
                // onward, is invalidated.
                EndnoteBlock first = (EndnoteBlock)column.GetPage().GetEndnoteArea().GetFirst();
                for (EndnoteBlock block = first; block != null; block = (EndnoteBlock)block.GetNext())
                {
                    block.SetInvalid(true);
                    block.GetLayout().Remove(Note);
                }

                return;
            }

            // Any position other than the two handled above is rejected.
            throw new InvalidOperationException(StringTable.Get(-613162144));
        }

        /// <summary>
        /// This applies only to an unattached note in an end-of-section section that has a target
        /// section. Column sets are scanned from last to first, and each set whose column belongs
        /// to the target section gets a new frame referencing the target's format. It returns true
        /// only if this column has no endnote list afterwards.
        /// </summary>
        private bool TryMoveToTargetSection()
        {
            if (Note.IsAttached())
            {
                return false;
            }

            LayoutColumn column = (LayoutColumn)Note.GetParent();
            LayoutSection section = column.GetSection();
            SectionLayoutSettings settings = section.GetSettings();
            if (settings.GetEndnotePosition() != EndnotePosition.EndOfSection)
            {
                return false;
            }

            if (section.GetTargetSection() == null)
            {
                return false;
            }

            List<ColumnSet> columnSets = this.GetColumnSets();
            for (int index = columnSets.Count - 1; index >= 0; index--)
            {
                LayoutColumn setColumn = (LayoutColumn)columnSets[index].GetEntity(LayoutEntityKind.Column);
                if (setColumn.GetSection() == section.GetTargetSection())
                {
                    EndnoteContainer container = (EndnoteContainer)columnSets[index].GetContent();
                    NoteFrame frame = container.GetArea().CreateReference(section.GetTargetSection().GetFormat(), true);
                    container.GetContainer().Replace(frame, true);
                }
            }

            return column.GetEndnotes() == null;
        }

        private void AttachToTargetColumn()
        {
            LayoutColumn column = (LayoutColumn)Note.GetParent();
            SectionLayoutSettings settings = column.GetSection().GetSettings();
            EndnotePosition position = settings.GetEndnotePosition();
            LayoutColumn target;

            // With suppression and a target section, endnotes go to the target section's column;
            // otherwise they go to this section's own column.
            if (position == EndnotePosition.EndOfSection)
            {
                LayoutSection section = column.GetSection();
                if (settings.IsEndnoteSuppressed() && section.GetTargetSection() != null)
                {
                    target = this.FindTargetColumn(section.GetTargetSection());
                }
                else
                {
                    target = this.FindTargetColumn(section);
                }
            }
            else if (position == EndnotePosition.EndOfDocument)
            {
                // End-of-document endnotes go to a column of the document's last section.
                target = this.FindTargetColumn((LayoutSection)((DocumentLayout)column.GetPage().GetDocument()).GetLastSection());
            }
            else
            {
                throw new InvalidOperationException(StringTable.Get(-613162144));
            }

            // When the target is this column, the anchor is set to null; otherwise it is a
            // reference created in the page's endnote area.
            LayoutEntity reference = target != column ? column.GetPage().GetEndnoteArea().CreateReference(target, true) : null;
            column.GetEndnotes().GetList().SetAnchor(reference);
        }

        private bool IsSectionEndColumn(LayoutColumn column)
        {
            if (!this.StartsWithLine(column))
            {
                return false;
            }

            LineEntity line = (LineEntity)((LayoutEntity)column).GetFirstChild();
            return CharUtil.IsSectionEndMark(line.GetInfo().Character);
        }

        private bool IsDocumentEndColumn(LayoutColumn column)
        {
            if (!this.StartsWithLine(column))
            {
                return false;
            }

            LineEntity line = (LineEntity)((LayoutEntity)column).GetFirstChild();
            return CharUtil.IsDocumentEndMark(line.GetInfo().Character);
        }

        /// <summary>
        /// This returns false for an empty column or one whose first child is not a line, which
        /// keeps the LineEntity casts in its callers valid.
        /// </summary>
        private bool StartsWithLine(LayoutColumn column)
        {
            if (((LayoutEntity)column).IsEmpty())
            {
                return false;
            }

            if (((LayoutEntity)column).GetFirstChild().GetKind() != LayoutEntityKind.Line)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A single-column section returns its first column without inspecting it. Otherwise the
        /// first column from the first onward that begins with a section-end mark is returned. If
        /// none is found, it throws.
        /// </summary>
        private LayoutColumn FindTargetColumn(LayoutSection section)
        {
            LayoutColumn first = section.GetFirstColumn();
            if (section.GetSettings().GetColumnCount() == 1)
            {
                return first;
            }

            for (LayoutColumn column = first; column != null; column = column.GetNext())
            {
                if (this.IsSectionEndColumn(column))
                {
                    return column;
                }
            }

            throw new InvalidOperationException(StringTable.Get(-613162144));
        }

        /// <summary>
        /// The cases are checked in order, and any match allows placement. The first is end of
        /// document with a non-empty column that does not start with a document-end mark.
        /// </summary>
        private bool CanPlace()
        {
            LayoutColumn column = (LayoutColumn)Note.GetParent();
            SectionLayoutSettings settings = column.GetSection().GetSettings();

            if (settings.GetEndnotePosition() == EndnotePosition.EndOfDocument && !((LayoutEntity)column).IsEmpty() && !this.IsDocumentEndColumn(column))
            {
                return true;
            }

            if (settings.GetEndnotePosition() == EndnotePosition.EndOfSection)
            {
                // With suppression, a section that has no endnotes allows placement; otherwise a
                // non-empty column not starting with a section-end mark does.
                if (column.GetSection().GetSettings().IsEndnoteSuppressed() && !((SectionEntity)column.GetSection()).HasEndnotes())
                {
                    return true;
                }

                if (!((LayoutEntity)column).IsEmpty() && !this.IsSectionEndColumn(column))
                {
                    return true;
                }
            }

            // An empty column qualifies if its endnote list is empty too, or if the next column
            // exists and is not empty.
            if (((LayoutEntity)column).IsEmpty() && column.GetEndnotes().IsEmpty())
            {
                return true;
            }

            if (((LayoutEntity)column).IsEmpty() && column.GetNextColumn() != null && !((LayoutEntity)column.GetNextColumn()).IsEmpty())
            {
                return true;
            }

            return false;
        }
    }
}
