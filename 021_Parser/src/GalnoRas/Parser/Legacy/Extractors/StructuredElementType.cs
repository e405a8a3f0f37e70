using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Document element.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum StructuredElementType
    {
        /// <summary>
        /// Document.
        /// </summary>
        Document,
        /// <summary>
        /// Page in word, pdf or note document.
        /// </summary>
        Page,
        /// <summary>
        /// Slide in presentation document.
        /// </summary>
        Slide,
        /// <summary>
        /// Paragraph.
        /// </summary>
        Paragraph,
        /// <summary>
        /// Hyperlink.
        /// </summary>
        Hyperlink,
        /// <summary>
        /// List.
        /// </summary>
        List,
        /// <summary>
        /// List item.
        /// </summary>
        ListItem,
        /// <summary>
        /// Table.
        /// </summary>
        Table,
        /// <summary>
        /// Table row.
        /// </summary>
        TableRow,
        /// <summary>
        /// Table cell.
        /// </summary>
        TableCell,
        /// <summary>
        /// Text.
        /// </summary>
        Text,
        /// <summary>
        /// Group for shapes, lines, etc.
        /// </summary>
        Group,
        /// <summary>
        /// Document section.
        /// </summary>
        Section,
        /// <summary>
        /// Tag, shows a line break in the text.
        /// </summary>
        LineBreak
    }
}
