/*
 * Renders list items as HTML while keeping a stack of the list tags that are currently open. Each
 * item's depth and style decide which lists to close and which to open before the item is written.
 * CloseList closes everything still open.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GalnoRas.Parser.Legacy.Formatters.Html
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class HtmlListFormatter : ListFormatter
    {
        /// <summary>
        /// The stack's size is the current nesting depth, and its top is the tag of the innermost
        /// open list.
        /// </summary>
        private readonly Stack<string> openLists;

        public HtmlListFormatter()
        {
            openLists = new Stack<string>();
        }

        public override string CloseList()
        {
            if (openLists.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();
            CloseLists(builder, 0);
            return builder.ToString();
        }

        /// <summary>
        /// The item text goes between the two item wrappers unchanged.
        /// </summary>
        protected override string FormatText(ListItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder builder = new StringBuilder();
            OpenList(builder, item.Options);
            builder.Append(StringResources.Get(-1213575867));
            builder.Append(item.Text);
            builder.Append(StringResources.Get(-1213575856));
            return builder.ToString();
        }

        private static string GetListTag(ListItemOptions options)
        {
            if (options.Style == ListItemStyle.Bullets)
            {
                return StringResources.Get(-1213575835);
            }

            return StringResources.Get(-1213575844);
        }

        private void OpenList(StringBuilder builder, ListItemOptions options)
        {
            string tag = GetListTag(options);
            // Example: with open lists [bullet, ordered] and a bullet item at depth 0, the ordered
            // list is closed. The bullet list at depth 0 then matches, so nothing new opens.
            if (openLists.Count > options.Depth)
            {
                CloseLists(builder, options.Depth + 1);
            }

            // At the same depth but a different style, the open list is closed so that one of the
            // right style can open in its place.
            if (openLists.Count - 1 == options.Depth && openLists.Peek() != tag)
            {
                CloseLists(builder, options.Depth);
            }

            if (openLists.Count <= options.Depth)
            {
                // Skipped levels are filled with bullet-style lists. An item at depth 2 with no
                // lists open therefore opens three lists.
                while (openLists.Count < options.Depth)
                {
                    openLists.Push(StringResources.Get(-1213575835));
                    builder.Append(StringResources.Get(-1213575826));
                }

                openLists.Push(tag);
                builder.AppendFormat(StringResources.Get(-1213575815), tag);
            }
        }

        private void CloseLists(StringBuilder builder, int depth)
        {
            while (openLists.Count > depth)
            {
                string tag = openLists.Pop();
                // Empty tags are popped without writing any closing tag.
                if (!string.IsNullOrEmpty(tag))
                {
                    builder.AppendFormat(StringResources.Get(-1213575931), tag);
                }
            }
        }
    }
}
