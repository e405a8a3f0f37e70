/*
 * Finds table layouts on one page of a DocumentContent by flattening the page's text areas into
 * positioned items and asking a layout parser to fit separators over them. With parameter sets,
 * each set is tried once within its own rectangle, and its layout is kept only if it meets that
 * set's row and column minimums. Without parameter sets, each new search starts below the last
 * horizontal separator of the previous layout, and the search stops at the first attempt that
 * yields no layout.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Tries to detect table area on page.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableAreaDetector
    {
        private readonly DocumentContent documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaDetector"/> class.
        /// </summary>
        /// <param name="documentContent">Document content.</param>
        public TableAreaDetector(DocumentContent documentContent)
        {
            if (documentContent == null)
            {
                throw new ArgumentNullException("documentContent");
            }

            this.documentContent = documentContent;
        }

        /// <summary>
        /// Detects table areas on page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="parameters">Parameters which used to detect table layout.</param>
        /// <returns>List of table layouts which were detected on page.</returns>
        public IList<TableAreaLayout> DetectLayouts(int pageIndex, params TableAreaDetectorParameters[] parameters)
        {
            // Null and empty arrays both take the automatic path, where the do-while still runs at
            // least once over the whole page.
            bool hasSpecifiedDetectorParameters = parameters != null && parameters.Length > 0;

            DocumentPage page = documentContent.GetPage(pageIndex);
            Size pageSize = new Size(page.Width, page.Height);
            // Items are built once and reused by every pass; each pass filters this list rather
            // than rereading the page.
            List<TextAreaItem> textAreaItems = ExtractTextAreaItems(page.TextAreas);

            List<TableAreaLayout> list = new List<TableAreaLayout>();
            TableAreaLayout lastLayout = null;
            int i = 0;
            do
            {
                // A parameter set's Rectangle may be null, which leaves the items unfiltered; on
                // the automatic path the first pass also gets a null rectangle, since no layout
                // exists yet.
                Rectangle rectangle =
                    hasSpecifiedDetectorParameters ? parameters[i].Rectangle : GetRectangle(pageSize, lastLayout);
                // Fixed column lines are used only when at least two are given, since fewer cannot
                // bound a column; otherwise the layout is inferred, with the parameter set passed
                // along or null.
                lastLayout = hasSpecifiedDetectorParameters &&
                             parameters[i].VerticalSeparators != null &&
                             parameters[i].VerticalSeparators.Count > 1
                                 ? FilterByRectangle(textAreaItems, rectangle).ParseTableLayoutByDefinedVerticalLines(
                                     pageSize,
                                     parameters[i])
                                 : FilterByRectangle(textAreaItems, rectangle).ParseTableLayout(
                                     pageSize,
                                     hasSpecifiedDetectorParameters ? parameters[i] : null);
                // A null result is skipped; on the automatic path the parameters passed are null,
                // so every non-null layout found there is kept.
                if (lastLayout != null &&
                    MeetParametersRequirements(
                        lastLayout,
                        hasSpecifiedDetectorParameters ? parameters[i] : null))
                {
                    list.Add(lastLayout);
                }
                i++;
            }
            while (hasSpecifiedDetectorParameters ? i < parameters.Length : lastLayout != null);

            return list;
        }

        /// <summary>
        /// Builds the search area for the next automatic pass: the full page width from the last
        /// horizontal separator down to the page bottom. For a 600 by 800 page whose previous
        /// layout ends at y 300, the area starts at 300 and is 500 tall. With no previous layout or
        /// no horizontal separators it returns null, which means the whole page.
        /// </summary>
        private static Rectangle GetRectangle(Size size, TableAreaLayout lastLayout)
        {
            if (lastLayout != null && lastLayout.HorizontalSeparators.Count > 0)
            {
                double bottom = lastLayout.HorizontalSeparators[lastLayout.HorizontalSeparators.Count - 1];
                return new Rectangle(0, bottom, size.Width, size.Height - bottom);
            }
            return null;
        }

        /// <summary>
        /// Columns and rows are counted as gaps between separators, so four vertical lines give
        /// three columns and fail a MinColumnCount of 4. Null parameters and unset minimums pass;
        /// the other parameter fields are not checked here.
        /// </summary>
        private bool MeetParametersRequirements(TableAreaLayout layout, TableAreaDetectorParameters parameters)
        {
            if (parameters == null)
            {
                return true;
            }

            if (parameters.MinColumnCount.HasValue &&
                layout.VerticalSeparators.Count - 1 < parameters.MinColumnCount.Value)
            {
                return false;
            }

            if (parameters.MinRowCount.HasValue &&
                layout.HorizontalSeparators.Count - 1 < parameters.MinRowCount.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A text area without items contributes one item built from its own rectangle and text, so
        /// areas that were never split are still searched.
        /// </summary>
        private static List<TextAreaItem> ExtractTextAreaItems(IList<TextArea> textAreas)
        {
            List<TextAreaItem> items = new List<TextAreaItem>();
            foreach (TextArea textArea in textAreas)
            {
                if (textArea.Items.Count == 0)
                {
                    items.Add(new TextAreaItem(textArea.Rectangle, textArea.Text));
                }
                else
                {
                    items.AddRange(textArea.Items);
                }
            }
            return items;
        }

        /// <summary>
        /// Keeps items that overlap the rectangle by a positive area; an item that only touches an
        /// edge is dropped. A null rectangle returns the input list itself, not a copy.
        /// </summary>
        private static List<TextAreaItem> FilterByRectangle(List<TextAreaItem> items, Rectangle relocatableRectangle)
        {
            if (relocatableRectangle == null)
            {
                return items;
            }

            List<TextAreaItem> filteredItems = new List<TextAreaItem>();
            foreach (TextAreaItem item in items)
            {
                if (item.Rectangle.Top >= relocatableRectangle.Bottom ||
                    item.Rectangle.Bottom <= relocatableRectangle.Top ||
                    item.Rectangle.Left >= relocatableRectangle.Right ||
                    item.Rectangle.Right <= relocatableRectangle.Left)
                {
                    continue;
                }
                filteredItems.Add(item);
            }

            return filteredItems;
        }
    }
}
