namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Element type
    /// </summary>
    public enum StructuredElementType
    {
        /// <summary>
        /// Document element
        /// </summary>
        Document,

        /// <summary>
        /// Page element
        /// </summary>
        Page,

        /// <summary>
        /// Slide element
        /// </summary>
        Slide,

        /// <summary>
        /// Paragraph element
        /// </summary>
        Paragraph,

        /// <summary>
        /// Hyperlink element
        /// </summary>
        Hyperlink,

        /// <summary>
        /// List element
        /// </summary>
        List,

        /// <summary>
        /// List item element
        /// </summary>
        ListItem,

        /// <summary>
        /// Table element
        /// </summary>
        Table,

        /// <summary>
        /// Table row element
        /// </summary>
        TableRow,

        /// <summary>
        /// Table cell element
        /// </summary>
        TableCell,

        /// <summary>
        /// Text element
        /// </summary>
        Text,

        /// <summary>
        /// Group element.
        /// Any combination can be placed inside group element.
        /// For example group element can contains Text, Image, Hyperlink etc together.
        /// Or several of group elements 
        /// can contain just Text, Hyperlink or Image elements.
        /// </summary>
        Group,

        /// <summary>
        /// Section element
        /// </summary>
        Section,

        /// <summary>
        /// Line break element like break line in text area or new line symbol in the text
        /// </summary>
        LineBreak,
    }
}
