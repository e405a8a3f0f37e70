using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents event arguments for structured text extraction.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class StructuredTextEventArgs : StructuredEventArgs<TextProperties>
    {
        /// <summary>
        /// The text is stored as given, so it may be null or empty; the constructor does no check.
        /// </summary>
        private string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructuredTextEventArgs"/> class.
        /// </summary>
        /// <param name="properties">Text properties.</param>
        /// <param name="text">Text.</param>
        public StructuredTextEventArgs(TextProperties properties, string text)
            : base(properties)
        {
            SetText(text);
        }

        /// <summary>
        /// Gets text of structured element.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// Only the constructor calls this, so the text stays fixed once the event is raised.
        /// </summary>
        private void SetText(string text)
        {
            this.text = text;
        }
    }
}
