/*
 * Builds the ordered list of tab stop entries for a paragraph. The paragraph's explicit tab stops
 * come first, minus any position that a clear tab stop removes. A stop derived from the indent
 * values may then be inserted in order. Default stops follow at every multiple of the document's
 * DefaultTabStop interval, up to a right-hand limit. A JC4 object built once from the paragraph
 * supplies every indent value and the tab stop collection, so the result depends on the
 * RevisionsView passed in; d always asks for the final view.
 */
using ZenbeMex.Internal;
using System;
using System.Collections.Generic;
namespace ZenbeMex.BuildingBlocks.Internal
{
    internal static class VCe
    {
        internal static ZenbeMex.BuildingBlocks.Internal.UCe[] d(ZenbeMex.Paragraph paragraph, bool addIndent)
        {
            return ZenbeMex.BuildingBlocks.Internal.VCe.v(paragraph, addIndent, ZenbeMex.RevisionsView.Final);
        }

        internal static ZenbeMex.BuildingBlocks.Internal.UCe[] v(ZenbeMex.Paragraph paragraph, bool addIndent, ZenbeMex.RevisionsView revisionsView)
        {
            ZenbeMex.SpecialValues.SUb firstValue = paragraph.q(ZenbeMex.RUb.Y);
            ZenbeMex.SpecialValues.SUb secondValue = paragraph.q(ZenbeMex.RUb.Z);

            ZenbeMex.BuildingBlocks.Internal.JC4 indents = ZenbeMex.BuildingBlocks.Internal.JC4.m(paragraph, firstValue, secondValue, revisionsView);
            // When addIndent is true, baseP is K() plus T(); otherwise it is K() alone. For
            // example, K() = 1080 and T() = -360 give 720 with addIndent and 1080 without.
            double baseP = !addIndent ? indents.K() : indents.K() + indents.T();

            // Tab stops are accumulated in this list.
            System.Collections.Generic.List<ZenbeMex.BuildingBlocks.Internal.UCe> list = new System.Collections.Generic.List<ZenbeMex.BuildingBlocks.Internal.UCe>();
            ZenbeMex.TabStopCollection tabStops = indents.p();

            // Clear tab stops override base tab stops. Clear tab stops are removed from
            // the returned list.
            ZenbeMex.TabStopCollection cleared = new ZenbeMex.TabStopCollection();

            // Clear stops are gathered in a first pass, so a clear stop cancels an explicit stop
            // at the same position wherever it sits in the collection.
            for (int j = 0; j < tabStops.Count; ++j)
            {
                ZenbeMex.TabStop clearTabStop = tabStops[j];
                if (clearTabStop.IsClear)
                    cleared.Add(clearTabStop);
            }

            // The flag is set only by a kept stop lying beyond baseP. It matters only in the
            // numbering branch below.
            bool hasExplicitTabStops = false;

            for (int num = 0; num < tabStops.Count; ++num)
            {
                ZenbeMex.TabStop tabStop = tabStops[num];
                if (!tabStop.IsClear)
                {
                    // Skipped clear tab stops.
                    if (cleared[tabStop.Position] == null)
                    {
                        list.Add(new ZenbeMex.BuildingBlocks.Internal.UCe(tabStop));

                        if (tabStop.Position > baseP)
                            hasExplicitTabStops = true;
                    }
                }
            }

            // With e() false and a negative T(), a stop is inserted at baseP minus T(). For
            // example, baseP 720 and T() -360 give 1080.
            if (!indents.e() && (indents.T() < 0.0))
                ZenbeMex.BuildingBlocks.Internal.VCe.InsertTabStop(new ZenbeMex.BuildingBlocks.Internal.UCe(baseP + -indents.T()), list);

            if (indents.e() && (indents.T() <= 0.0))
            {
                // In this case the indent stop is skipped only when an explicit stop lies beyond
                // baseP and the DoNotUseIndentAsNumberingTabStop option is on.
                if (!hasExplicitTabStops || !((ZenbeMex.Node)paragraph).u().CompatibilityOptions.DoNotUseIndentAsNumberingTabStop)
                {
                    ZenbeMex.BuildingBlocks.Internal.VCe.InsertTabStop(new ZenbeMex.BuildingBlocks.Internal.UCe(baseP + -indents.T()), list);
                }
            }

            // This is measured before default stops are added, so the backfill below runs only
            // when no explicit or indent stop exists.
            bool hasTabStops = list.Count != 0;

            // Add a tab stop every default tab stop interval.
            double gridInterval = ((ZenbeMex.Document)paragraph.Document).DefaultTabStop;

            if (gridInterval >= 1.0)
            {
                double startPosition = list.Count == 0
                    ? 0.0
                    : list[list.Count - 1].b();

                // Truncation goes toward zero, so a negative start already lands on the grid point
                // above it. With interval 36: a start of 100 gives 72, plus 36 is 108; a start of
                // 72 becomes 108 and so is not duplicated; a start of -50 gives -36 with no
                // increment.
                double posOnGrid = System.Math.Truncate(startPosition / gridInterval) * gridInterval;

                if (startPosition >= 0.0)
                    posOnGrid += gridInterval;

                // Without a parent section the limit falls back to 1584.
                double maxLeft = paragraph.ParentSection != null ? paragraph.ParentSection.PageSetup.Q() : 66.0 * 24.0;

                while (posOnGrid < maxLeft)
                {
                    list.Add(new ZenbeMex.BuildingBlocks.Internal.UCe(posOnGrid));

                    posOnGrid += gridInterval;
                }

                if (!hasTabStops)
                {
                    // The backfill steps down from the first entry's b() value while it stays
                    // above baseP. With a first value of 36, interval 36 and baseP -50, entries at
                    // 0 and -36 are inserted at the front. An empty list starts the walk from 0.
                    posOnGrid = (list.Count != 0) ? list[0].b() : gridInterval;
                    posOnGrid -= gridInterval;

                    while (posOnGrid > baseP)
                    {
                        list.Insert(0, new ZenbeMex.BuildingBlocks.Internal.UCe(posOnGrid));
                        posOnGrid -= gridInterval;
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// The list is scanned linearly, so the insert point is correct only while the list is
        /// ascending by b(). If YJ.w returns true for an existing value and the new one, the stop
        /// is treated as present and not added. Otherwise it goes before the first larger value, or
        /// at the end when no value is larger.
        /// </summary>
        private static void InsertTabStop(ZenbeMex.BuildingBlocks.Internal.UCe tabStop, System.Collections.Generic.IList<ZenbeMex.BuildingBlocks.Internal.UCe> tabStops)
        {
            int insertIndex = -1;
            bool exists = false;

            for (int index = 0; index < tabStops.Count; ++index)
            {
                ZenbeMex.BuildingBlocks.Internal.UCe current = tabStops[index];

                if (ZenbeMex.Internal.YJ.w(current.b(), tabStop.b()))
                {
                    exists = true;
                    break;
                }
                else if (current.b() > tabStop.b())
                {
                    insertIndex = index;
                    break;
                }
            }

            if (!exists)
            {
                if (insertIndex == -1)
                    tabStops.Add(tabStop);
                else
                    tabStops.Insert(insertIndex, tabStop);
            }
        }
    }

}
