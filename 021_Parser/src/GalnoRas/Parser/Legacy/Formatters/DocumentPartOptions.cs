/*
 * Immutable rendering options for one document part: an optional maximum width, a tab size, a
 * style name and an inline flag.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class DocumentPartOptions
    {
        /// <summary>
        /// The block-level defaults: no width limit, tab size 2, no style and not inline.
        /// </summary>
        public static readonly DocumentPartOptions Empty = new DocumentPartOptions(null, null, null, false);

        /// <summary>
        /// Like Empty but inline, so HtmlTextFormatter opens no block tag for it.
        /// </summary>
        public static readonly DocumentPartOptions Inline = new DocumentPartOptions(null, 2, null, true);

        private readonly int? maxWidth;
        private readonly int tabSize;
        private readonly string style;
        private readonly bool isInline;

        public DocumentPartOptions(int? maxWidth, int? tabSize, string style, bool isInline)
        {
            this.maxWidth = maxWidth;
            // A null tab size becomes 2, so TabSize always has a value.
            this.tabSize = tabSize.HasValue ? tabSize.Value : 2;
            this.style = style;
            this.isInline = isInline;
        }

        public int? MaxWidth
        {
            get { return maxWidth; }
        }

        public int TabSize
        {
            get { return tabSize; }
        }

        public string Style
        {
            get { return style; }
        }

        public bool IsInline
        {
            get { return isInline; }
        }
    }
}
