namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    ///   List formatter to plain text format
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainListFormatter : ListFormatter
    {
        #region Fields

        /// <summary>
        /// Last number used at each depth from 0 to the current depth; deeper levels are dropped
        /// when a shallower item arrives.
        /// </summary>
        private readonly List<int> orders;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PlainListFormatter"/> class.
        /// </summary>
        public PlainListFormatter()
        {
            orders = new List<int>();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Resets the formatter state
        /// </summary>
        public override void Reset()
        {
            // Clearing the numbering after the base reset restarts numbering from 1 in the next
            // list.
            base.Reset();
            orders.Clear();
        }

        /// <summary>
        /// Close a list
        /// </summary>
        /// <returns>List finishing code</returns>
        public override string CloseList()
        {
            Reset();
            return Environment.NewLine;
        }

        /// <summary>
        ///   Gets the item maximum width
        /// </summary>
        /// <param name="listItemOptions">
        ///   The list item options
        /// </param>
        /// <param name="documentPartOptions">
        ///   The document part options
        /// </param>
        /// <returns>
        ///   The maximum list item width
        /// </returns>
        public override int? GetItemMaxWidth(
            ListItemOptions listItemOptions,
            DocumentPartOptions documentPartOptions)
        {
            if (listItemOptions == null)
            {
                throw new ArgumentNullException("listItemOptions");
            }

            if (documentPartOptions == null || documentPartOptions.MaxWidth == null)
            {
                return null;
            }

            var result = documentPartOptions.MaxWidth.Value;
            // Indent plus one trailing space. With depth 2, tab size 4 and a bullet: 8 + 1 + 1 =
            // 10.
            int size = listItemOptions.Depth * documentPartOptions.TabSize + 1;
            switch (listItemOptions.Style)
            {
                case ListItemStyle.Bullets:
                    size += 1;
                    break;
                default:
                    // Measures the next number, which the item then prints; it can be one digit
                    // longer than the current one, as with 9 and 10. This read also
                    // trims deeper levels.
                    size += (GetCurrentNumber(listItemOptions.Depth) + 1).ToString(CultureInfo.CurrentCulture).Length;
                    // Prefix and postfix must not be null for numbered styles, or this line
                    // throws.
                    size += listItemOptions.Prefix.Length;
                    size += listItemOptions.Postfix.Length;
                    break;
            }

            // Can be zero or negative when the width is smaller than the marker.
            return result - size;
        }

        #endregion

        #region Methods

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
            StringBuilder result = new StringBuilder();
            if (item.Options.Depth > 0)
            {
                // Uses the document's tab size, unlike the Markdown formatter's fixed two spaces.
                result.Append(new string(' ', item.Options.Depth * documentPartOptions.TabSize));
            }

            if (item.Options.Style == ListItemStyle.Bullets)
            {
                result.Append(item.Options.Bullet);
                result.Append(' ');
            }
            else
            {
                var number = GetNextNumber(item.Options.Depth);
                result.Append(item.Options.Prefix);
                result.Append(number);
                result.Append(item.Options.Postfix);
                result.Append(' ');
            }

            // Continuation lines are indented by the whole marker width, so they line up under the
            // text of the first line.
            int prefixWidth = result.Length;
            string leftIdent = new string(' ', prefixWidth);
            using (StringReader reader = new StringReader(item.Text))
            {
                var line = reader.ReadLine();
                var i = 0;
                while (line != null)
                {
                    if (i > 0)
                    {
                        result.Append(leftIdent);
                    }

                    if (documentPartOptions.MaxWidth != null)
                    {
                        var max = documentPartOptions.MaxWidth.Value;
                        // Each line is truncated, not wrapped, to what is left after the marker.
                        // If max is below the marker width no text is kept.
                        result.Append(line, 0, Math.Max(0, Math.Min(line.Length, max - prefixWidth)) /* prefix */).AppendLine();
                    }
                    else
                    {
                        result.AppendLine(line);
                    }

                    line = reader.ReadLine();
                    i += 1;
                }
            }

            return result.ToString();
        }

        private int GetNextNumber(int depth)
        {
            InitOrders(depth);
            // A new or trimmed level starts at 0, so the first item is numbered 1.
            orders[depth] += 1;
            return orders[depth];
        }

        private int GetCurrentNumber(int depth)
        {
            InitOrders(depth);
            return orders[depth];
        }

        private void InitOrders(int depth)
        {
            while (orders.Count <= depth)
            {
                orders.Add(0);
            }

            while (orders.Count - 1 > depth)
            {
                orders.RemoveAt(orders.Count - 1);
            }
        }

        #endregion
    }
}
