namespace GalnoRas.Parser.Formatters.Html
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Represents an HTML formatter of list items.
    /// </summary>
    public sealed class HtmlListFormatter : ListFormatter
    {
        private readonly Stack<string> definitions;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlListFormatter" /> class.
        /// </summary>
        public HtmlListFormatter()
        {
            this.definitions = new Stack<string>();
        }

        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="item">Document part object to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted document part.</returns>
        protected override string FormatText(ListItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder sb = new StringBuilder();
            this.OpenListLevels(sb, item.Options);
            sb.Append("<li>");
            sb.Append(item.Text);
            sb.Append("</li>");
            return sb.ToString();
        }

        /// <summary>
        /// Performs formatted text completion activities.
        /// </summary>
        /// <returns>A part of formatted document that must be added at the end of the formatted text.</returns>
        public override string CloseList()
        {
            if (this.definitions.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            this.CloseListLevels(sb, 0);
            return sb.ToString();
        }

        private static string GetListTagName(ListItemOptions item)
        {
            switch (item.Style)
            {
                case ListItemStyle.Bullets:
                    return "ul";
                default:
                    return "ol";
            }
        }
        
        private void OpenListLevels(StringBuilder sb, ListItemOptions item)
        {
            string tag = GetListTagName(item);
            if (this.definitions.Count > item.Depth)
            {
                this.CloseListLevels(sb, item.Depth + 1);
            }

            if (this.definitions.Count - 1 == item.Depth && this.definitions.Peek() != tag)
            {
                this.CloseListLevels(sb, item.Depth);
            }

            if (this.definitions.Count <= item.Depth)
            {
                while (this.definitions.Count < item.Depth)
                {
                    this.definitions.Push("ul");
                    sb.Append("<ul>");
                }
                this.definitions.Push(tag);
                sb.AppendFormat("<{0}>", tag);
            }
        }
        
        private void CloseListLevels(StringBuilder sb, int level)
        {
            while (this.definitions.Count > level)
            {
                string tag = this.definitions.Pop();
                if (!string.IsNullOrEmpty(tag))
                {
                    sb.AppendFormat("</{0}>", tag);
                }
            }
        }
    }
}
