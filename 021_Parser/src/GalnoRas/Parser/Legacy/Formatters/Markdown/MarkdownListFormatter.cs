/*
 * Renders list items as Markdown lines: "- " for bullets and "N. " for any other style, indented
 * two spaces per depth level. The orders list keeps one entry per open depth level. A bullet level
 * holds null, and a numbered level holds the last number printed there. Before each item,
 * IsNeedInsertLineBefore checks whether the item switches between bullets and numbers at a level
 * it stays at or returns to; if it does, the orders are cleared and a blank line is written.
 * InitOrder then trims deeper levels and records this item's entry, and CloseList clears the
 * orders for the next list.
 */
namespace GalnoRas.Parser.Legacy.Formatters.Markdown
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    ///   List converter to Markdown format
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class MarkdownListFormatter : ListFormatter
    {
        #region Fields

        /// <summary>
        /// The index is the depth. Entries deeper than the current item are trimmed before any
        /// entry is read or written, so returning to a shallower level restarts numbering for the
        /// levels below it.
        /// </summary>
        private readonly List<int?> orders;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="MarkdownListFormatter"/> class.
        /// </summary>
        public MarkdownListFormatter()
        {
            orders = new List<int?>();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Format text
        /// </summary>
        /// <param name="item">
        ///   The item
        /// </param>
        /// <param name="documentPartOptions">
        ///   The documentPartOptions
        /// </param>
        /// <returns>
        ///   Formatted text
        /// </returns>
        protected override string FormatText(ListItem item, DocumentPartOptions documentPartOptions)
        {
            // Every style other than Bullets is formatted as a numbered item.
            return item.Options.Style == ListItemStyle.Bullets
                           ? FormatBulletItem(item)
                           : FormatNumberedItem(item);
        }

        /// <summary>
        ///   Close a list
        /// </summary>
        /// <returns>List finishing code</returns>
        public override string CloseList()
        {
            Reset();
            // Clearing the orders makes the next list's first numbered item print 1.
            ResetOrders();
            return Environment.NewLine;
        }

        #endregion

        #region Methods

        private string FormatBulletItem(ListItem item)
        {
            var result = new StringBuilder();
            // The blank line and the cleared orders start a separate Markdown list, so a bullet
            // that follows a numbered item at the same level is not read as part of the numbered
            // list.
            if (IsNeedInsertLineBefore(item.Options))
            {
                ResetOrders();
                result.AppendLine();
            }

            if (item.Options.Depth > 0)
            {
                result.Append(new String(' ', item.Options.Depth * 2));
            }

            // Recording null marks this level as bullets; the next item's kind check and
            // GetNextValue read that entry.
            InitOrder(item.Options.Depth, true);
            result.Append("- ");
            result.AppendLine(item.Text);
            return result.ToString();
        }

        private string FormatNumberedItem(ListItem item)
        {
            var result = new StringBuilder();
            if (IsNeedInsertLineBefore(item.Options))
            {
                ResetOrders();
                result.AppendLine();
            }

            if (item.Options.Depth > 0)
            {
                result.Append(new String(' ', item.Options.Depth * 2));
            }

            // InitOrder returns the new number: after items 1 and 2 at depth 0 this prints 3, and
            // after a bullet or a cleared list it prints 1.
            result.Append(InitOrder(item.Options.Depth, false));
            result.Append(". ");
            result.AppendLine(item.Text);
            return result.ToString();
        }

        private bool IsNeedInsertLineBefore(ListItemOptions options)
        {
            // The first item never gets a blank line, and neither does a move to a deeper level;
            // only staying at a level or returning to a shallower one can add one.
            if (PreviousItem == null || PreviousItem.Options.Depth < options.Depth)
            {
                return false;
            }

            // This read also trims deeper entries. A level with no entry is padded with 0, which
            // this check counts as numbered.
            var order = GetNextNumber(options.Depth);
            var lineBeforeForBullet = order == null && options.Style == ListItemStyle.Bullets;
            var lineBeforeForNumbers = order != null && options.Style != ListItemStyle.Bullets;
            // True only when the kind changes: a previous entry of 2 followed by a bullet gives
            // true, and a previous null followed by a numbered item gives true, while the same
            // kind gives false.
            return !lineBeforeForBullet && !lineBeforeForNumbers;
        }

        private int? GetNextNumber(int depth)
        {
            while (orders.Count <= depth)
            {
                orders.Add(0);
            }

            while (orders.Count - 1 > depth)
            {
                orders.RemoveAt(orders.Count - 1);
            }

            return orders[depth];
        }

        /// <summary>
        /// Depth must be zero or more; a negative depth throws when orders is indexed.
        /// </summary>
        private int? InitOrder(int depth, bool isBullet)
        {
            while (orders.Count <= depth)
            {
                // New levels start as null, so their first numbered item gets 1 from GetNextValue.
                orders.Add(null);
            }

            while (orders.Count - 1 > depth)
            {
                orders.RemoveAt(orders.Count - 1);
            }

            orders[depth] = isBullet ? (int?)null : GetNextValue(depth);
            return orders[depth];
        }

        private int? GetNextValue(int depth)
        {
            // A null entry, left by a bullet or a new level, counts as 0, so numbering there
            // starts at 1.
            return (orders[depth] ?? 0) + 1;
        }

        private void ResetOrders()
        {
            orders.Clear();
        }

        #endregion
    }
}
