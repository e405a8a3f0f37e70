namespace GalnoRas.Parser.Formatters.Plain
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Plain list formatter
    /// </summary>
    public sealed class PlainListFormatter : ListFormatter
    {
        #region Fields

        /// <summary>
        /// One numbering counter per nesting depth; index 0 is the outermost level.
        /// </summary>
        private readonly List<int> counters;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PlainListFormatter"/> class.
        /// </summary>
        public PlainListFormatter()
        {
            this.counters = new List<int>();
        }

        #region ListFormatter members

        /// <summary>
        /// Resets the list formatter.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.counters.Clear();
        }

        /// <summary>
        /// Finalize list and return formatted text.
        /// </summary>
        /// <returns><see cref="System.String"/></returns>
        public override string CloseList()
        {
            string result = string.Empty;
            // Counters are reset so the next list starts numbering at 1 again.
            this.Reset();
            result = Environment.NewLine;

            return result;
        }

        /// <summary>
        /// Calculates maximum item width in symbols basing on the options.
        /// </summary>
        /// <param name="listItemOptions">Item options.</param>
        /// <param name="documentPartOptions">Formatting options.</param>
        /// <returns>Width in symbols or <see langword="null"/> if the width is not specified in <paramref name="documentPartOptions"/>.</returns>
        /// <exception cref="T:System.ArgumentNullException">If <paramref name="listItemOptions"/> is null.</exception>
        public override int? GetItemMaxWidth(ListItemOptions listItemOptions, DocumentPartOptions documentPartOptions)
        {
            if (listItemOptions == null)
            {
                throw new ArgumentNullException(@"listItemOptions");
            }

            if (documentPartOptions == null || !documentPartOptions.MaxWidth.HasValue)
            {
                return null;
            }

            int? maxWidth = documentPartOptions.MaxWidth;
            int maxWidthValue = maxWidth.Value;
            // The prefix is the indentation plus one separating space, e.g. depth 2 with tab size
            // 4 gives 9.
            int prefixWidth = (listItemOptions.Depth * documentPartOptions.TabSize) + 1;

            if (listItemOptions.Style == ListItemStyle.Bullets)
            {
                // A bullet adds one more character; this assumes the bullet is one character long.
                prefixWidth++;
            }
            else
            {
                // The next counter FormatText will write is measured, so the width stays right
                // when the number goes from 9 to 10.
                prefixWidth += (this.GetCurrentCounterValue(listItemOptions.Depth) + 1).ToString(CultureInfo.CurrentCulture).Length;
                prefixWidth += listItemOptions.Prefix.Length;
                prefixWidth += listItemOptions.Postfix.Length;
            }

            // The result can be zero or negative when the prefix is wider than MaxWidth.
            int availableTextWidth = maxWidthValue - prefixWidth;

            return availableTextWidth;
        }

        /// <summary>
        /// Applies some formatting to the specified text and returns processed result.
        /// </summary>
        /// <param name="item">List item.</param> 
        /// <param name="documentPartOptions">Options for formatting document part.</param>   
        /// <returns>Formatted text.</returns>
        protected override string FormatText(ListItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (item.Options.Depth > 0)
            {
                stringBuilder.Append(new string(' ', item.Options.Depth * documentPartOptions.TabSize));
            }

            int currentCounter;
            if (item.Options.Style == ListItemStyle.Bullets)
            {
                stringBuilder.Append(item.Options.Bullet);
                stringBuilder.Append(@" ");
            }
            else
            {
                currentCounter = this.GetAndIncCounterValue(item.Options.Depth);
                stringBuilder.Append(item.Options.Prefix);
                stringBuilder.Append(currentCounter);
                stringBuilder.Append(item.Options.Postfix);
                stringBuilder.Append(@" ");
            }

            // Continuation lines are indented by this width so they line up under the first line's
            // text.
            int prefixLength = stringBuilder.Length;
            string offset = new string(' ', prefixLength);

            using (StringReader reader = new StringReader(item.Text))
            {
                string line = reader.ReadLine();
                int index = 0;
                while (line != null)
                {
                    if (index > 0)
                    {
                        stringBuilder.Append(offset);
                    }

                    int? maxWidth = documentPartOptions.MaxWidth;
                    if (maxWidth != null)
                    {
                        // Each line is cut to the width left after the prefix; a negative
                        // remainder is clamped to 0 and gives an empty line.
                        stringBuilder.AppendLine(line.Substring(0, Math.Max(0, Math.Min(line.Length, documentPartOptions.MaxWidth.Value - prefixLength))));
                    }
                    else
                    {
                        stringBuilder.AppendLine(line);
                    }

                    line = reader.ReadLine();
                    index++;
                }
            }

            return stringBuilder.ToString();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Gets the current counter value and increments it.
        /// </summary>
        /// <param name="depth">Depth.</param>
        /// <returns>Counter value.</returns>
        private int GetAndIncCounterValue(int depth)
        {
            this.VerifyCounters(depth);

            // Counters start at 0, so the first item at a depth is numbered 1.
            this.counters[depth] = this.counters[depth] + 1;

            return this.counters[depth];
        }

        /// <summary>
        /// Gets the current counter value.
        /// </summary>
        /// <param name="depth">Counter depth.</param>
        /// <returns>Counter value.</returns>
        private int GetCurrentCounterValue(int depth)
        {
            this.VerifyCounters(depth);

            return this.counters[depth];
        }

        /// <summary>
        /// Verifies that all deeper counters were cleared.
        /// </summary>
        /// <param name="depth">Depth.</param>
        private void VerifyCounters(int depth)
        {
            // Missing levels down to the requested depth are created at 0.
            while (this.counters.Count <= depth)
            {
                this.counters.Add(0);
            }

            // Deeper counters are dropped, so a nested list numbers from 1 again after returning
            // to its parent level.
            while (this.counters.Count - 1 > depth)
            {
                this.counters.RemoveAt(this.counters.Count - 1);
            }
        }
        #endregion
    }
}
