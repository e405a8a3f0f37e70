namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Properties of container element in structured documents, such as PDF or DOCX.
    /// </summary>
    public sealed class GroupProperties : StructuredElementProperties
    {
        /// <summary>
        /// Set only through setStyle, from the constructor.
        /// </summary>
        private string style;

        /// <summary>
        /// Initializes a new instance of the class <see cref="GroupProperties"/>
        /// </summary>
        /// <param name="style">The elements style</param>
        public GroupProperties(string style) : base (StructuredElementType.Group)
        {
            // A null style is stored as an empty string, so Style never returns null and callers
            // can compare or concatenate it without a null check.
            setStyle(style ?? string.Empty);
        }
        
        /// <summary>
        /// Gets the element style.
        /// </summary>
        public string Style
        {
            get { return this.style; }
        }
        private void setStyle(string value)
        {
            this.style = value;
        }
    }
}
