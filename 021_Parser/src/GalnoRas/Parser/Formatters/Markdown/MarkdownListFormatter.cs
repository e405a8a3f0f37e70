/*
 * Renders list items as Markdown lines, "* text" or "n. text", indented two spaces per depth. A
 * per-depth record remembers whether each open level is bulleted or numbered. When an item's style
 * differs from the record at its depth, the record is cleared and a blank line is written, so
 * numbering restarts. CloseList must end each list.
 */
namespace GalnoRas.Parser.Formatters.Markdown
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Represents Markdown formatter of list items.
    /// </summary>
    public sealed class MarkdownListFormatter : ListFormatter
    {
        /// <summary>
        /// Index is depth; null marks a bullet level, a number is the last one used there. Its
        /// length is trimmed to depth + 1, so leaving a deeper level forgets its numbering.
        /// </summary>
        private readonly List<int?> numberListDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownListFormatter" /> class.
        /// </summary>
        public MarkdownListFormatter()
        {
            this.numberListDepth = new List<int?>();
        }

        /// <summary>
        /// Performs formatted text completion activities.
        /// </summary>
        /// <returns>A part of formatted document that must be added at the end of the formatted text.</returns>
        public override string CloseList()
        {
            // Reset clears PreviousItem, which IsNewlineRequired checks, and ResetDepths restarts
            // numbering for the next list.
            this.Reset();
            this.ResetDepths();
            return Environment.NewLine;
        }

        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="item">Document part object to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted document part.</returns>
        protected override string FormatText(ListItem item, DocumentPartOptions documentPartOptions)
        {
            if (item.Options.Style == ListItemStyle.Bullets)
            {
                return this.FormatBulletItem(item);
            }

            return this.FormatNumberedItem(item);
        }

        private string FormatBulletItem(ListItem item)
        {
            StringBuilder sb = new StringBuilder();

            if (this.IsNewlineRequired(item.Options))
            {
                this.ResetDepths();
                sb.AppendLine();
            }

            if (item.Options.Depth > 0)
            {
                sb.Append(new string(' ', (item.Options.Depth * 2)));
            }

            // Marks this depth as bullets and drops deeper levels; the returned value is not used.
            this.ResolveDepth(item.Options.Depth, true);

            sb.Append("* ");
            sb.AppendLine(item.Text);

            return sb.ToString();
        }

        private string FormatNumberedItem(ListItem item)
        {
            StringBuilder sb = new StringBuilder();

            if (this.IsNewlineRequired(item.Options))
            {
                this.ResetDepths();
                sb.AppendLine();
            }

            if (item.Options.Depth > 0)
            {
                sb.Append(new string(' ', (item.Options.Depth * 2)));
            }

            // Example: numbered items at depths 0, 1, 0 leave the record [1], then [1, 1], then
            // [2], printed as "1.", "  1.", "2.".
            sb.Append(this.ResolveDepth(item.Options.Depth, false));

            sb.Append(". ");
            sb.AppendLine(item.Text);

            return sb.ToString();
        }

        private bool IsNewlineRequired(ListItemOptions options)
        {
            // No blank line for the first item after a reset, or when stepping into a deeper
            // level.
            if (this.PreviousItem == null || this.PreviousItem.Options.Depth < options.Depth)
            {
                return false;
            }

            // This overload pads missing levels with 0, which reads as numbered, and trims deeper
            // levels as a side effect.
            var previousStyle = this.ResolveDepth(options.Depth);
            bool isStyleSwitchToBullets = !previousStyle.HasValue && options.Style == ListItemStyle.Bullets;
            bool isStyleSwitchToNumbers = previousStyle.HasValue && options.Style != ListItemStyle.Bullets;
            // True only when the stored style at this depth differs from the item's; a bullet then
            // a numbered item, both at depth 0, gives a blank line and restarts at 1.
            return !isStyleSwitchToBullets && !isStyleSwitchToNumbers;
        }

        private int? ResolveDepth(int depth)
        {
            while (this.numberListDepth.Count <= depth)
            {
                this.numberListDepth.Add(0);
            }

            while (this.numberListDepth.Count - 1 > depth)
            {
                this.numberListDepth.RemoveAt(this.numberListDepth.Count - 1);
            }

            return this.numberListDepth[depth];
        }

        private int? ResolveDepth(int depth, bool isBullet)
        {
            while (this.numberListDepth.Count <= depth)
            {
                this.numberListDepth.Add(null);
            }

            while (this.numberListDepth.Count - 1 > depth)
            {
                this.numberListDepth.RemoveAt(this.numberListDepth.Count - 1);
            }

            // A numbered level counts up from its stored value, or from 0 when the level is new or
            // was bulleted.
            this.numberListDepth[depth] = isBullet ? (int?)null : (this.numberListDepth[depth] ?? 0) + 1;
            return this.numberListDepth[depth];
        }

        private void ResetDepths()
        {
            this.numberListDepth.Clear();
        }
    }
}
