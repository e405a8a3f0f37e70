namespace GalnoRas.Parser.Extractors
{
    public sealed partial class TextProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextProperties"/> class for plain text with no style.
        /// </summary>
        public TextProperties()
            : this(false, null)
        {
        }
    }
}
