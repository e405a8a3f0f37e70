namespace GalnoRas.Editor.Options
{
    using GalnoRas.Editor.HtmlCss.Serialization;

    /// <summary>
    /// Hidden from COM clients. The properties are unchecked: until set, the enums keep their zero
    /// values, EmbedStylesheetsIntoMarkup is false and SavingCallback is null.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class HtmlSaveOptions
    {
        /// <summary>
        /// Specifies how the renderer writes HTML tags: in lower, upper case or the same as it was initially written in the input document.
        /// </summary>
        public TagRenderingCase HtmlTagCase { get; set; }

        /// <summary>
        /// Gets or sets quote type of attribute values. 
        /// </summary>
        public QuoteType AttributeValueDelimiter { get; set; }

        /// <summary>
        /// Specifies whether stylesheets used to render document need to be embedded into the produced HTML. Default value is false.
        /// </summary>
        public bool EmbedStylesheetsIntoMarkup { get; set; }

        /// <summary>
        /// Gets or sets custom class for callback.
        /// </summary>
        public IHtmlSavingCallback SavingCallback { get; set; }
    }
}
