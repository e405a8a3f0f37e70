using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines methods to detect <see cref="TableArea"/>.
    /// </summary>
    public sealed class TableAreaDetector
    {
        #region Fields

        /// <summary>
        /// Pages are fetched from this content on each DetectLayouts call.
        /// </summary>
        private readonly DocumentContent documentContent;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaDetector"/> class.
        /// </summary>
        /// <param name="documentContent">The <see cref="DocumentContent"/>.</param>
        public TableAreaDetector(DocumentContent documentContent)
        {
            if (documentContent == null)
            {
                throw new ArgumentNullException("documentContent");
            }
            this.documentContent = documentContent;
        }

        #endregion

        #region Work methods
        /// <summary>
        /// Detects table area layout.
        /// </summary>
        /// <param name="pageIndex">Index of the page to analyze.</param>
        /// <param name="parameters">Additional parameters for search.</param>
        /// <returns>
        /// The table area layout.
        /// </returns>
        public IList<TableAreaLayout> DetectLayouts(int pageIndex, params TableAreaDetectorParameters[] parameters)
        {
            // With no parameters the loop keeps searching until no further layout is found; with
            // parameters it runs once per parameter set, in order.
            var hasParameters = parameters != null && parameters.Length > 0;

            var layouts = new List<TableAreaLayout>();
            var page = this.documentContent.GetPage(pageIndex);
            var pageRectangle = new Rectangle(0, 0, page.Width, page.Height);
            // Items are flattened once and reused for every pass, each pass filtering its own
            // search area.
            var textAreaItems = ToTextAreaItemList(page.TextAreas);

            TableAreaLayout layout = null;
            var index = 0;
            do
            {
                var rectangle = hasParameters ? parameters[index].Rectangle : null;
                // An explicit rectangle always wins. Otherwise, after a table was found, the next
                // pass looks only below its last horizontal separator. For example, on a page of
                // height 800 with the last separator at 300, the search area is y 300 to 800.
                if (rectangle == null && layout != null && layout.HorizontalSeparators.Count > 0)
                {
                    // Limit search area to below the last found table
                    var top = layout.HorizontalSeparators[layout.HorizontalSeparators.Count - 1];
                    rectangle = new Rectangle(0, top, pageRectangle.Width, pageRectangle.Height - top);
                }

                // Detection always runs against the full page bounds, even when the items are
                // filtered to a smaller area.
                layout = TableAreaLayoutDetector.Detect(FilterTextAreaItems(textAreaItems, rectangle), pageRectangle,
                    hasParameters ? parameters[index] : null);
                if (layout != null)
                {
                    // A layout rejected by the filters still keeps the loop going, because only a
                    // null layout ends a search without parameters.
                    if (this.FilterWithParameters(layout, hasParameters ? parameters[index] : null))
                    {
                        layouts.Add(layout);
                    }
                }
                index++;
            }
            while (hasParameters ? index < parameters.Length : layout != null);

            return layouts;
        }
        /// <summary>
        /// Separators bound the cells, so n separators give n - 1 columns or rows. For example, 4
        /// vertical separators mean 3 columns.
        /// </summary>
        bool FilterWithParameters(TableAreaLayout layout, TableAreaDetectorParameters parameters)
        {
            if (parameters == null)
                return true;
            if (parameters.MinColumnCount.HasValue && layout.VerticalSeparators.Count - 1 < parameters.MinColumnCount)
                return false;
            if (parameters.MinRowCount.HasValue && layout.HorizontalSeparators.Count - 1 < parameters.MinRowCount)
                return false;
            return true;
        }
        #endregion

        #region Tools
        /// <summary>
        /// A text area with no items is added as a single item built from its own rectangle and
        /// text, so its text still takes part in detection.
        /// </summary>
        private static List<TextAreaItem> ToTextAreaItemList(IList<TextArea> textAreas)
        {
            TextArea textArea = null;
            var result = new List<TextAreaItem>();
            foreach (var item in textAreas)
            {
                textArea = item;
                if (textArea.Items.Count == 0)
                {
                    result.Add(new TextAreaItem(textArea.Rectangle, textArea.Text));
                    continue;
                }
                result.AddRange(textArea.Items);
            }
            return result;
        }
        /// <summary>
        /// A null rectangle returns the original list itself, not a copy.
        /// </summary>
        private static List<TextAreaItem> FilterTextAreaItems(List<TextAreaItem> textAreaItems, Rectangle rectangle)
        {
            if (rectangle == null)
                return textAreaItems;

            var result = new List<TextAreaItem>();
            TextAreaItem item = null;
            foreach (var i in textAreaItems)
            {
                item = i;
                // Strict comparisons: an item that only touches the area's edge is left out.
                var intersects = item.Rectangle.Top < rectangle.Bottom && item.Rectangle.Bottom > rectangle.Top;
                var inRange = item.Rectangle.Left < rectangle.Right && item.Rectangle.Right > rectangle.Left;
                if (intersects && inRange)
                    result.Add(item);
            }
            return result;
        }

        #endregion
    }
}
