using System.Drawing;
using Newtonsoft.Json;

namespace Aspose.OMR.OMRFile
{
    /// <summary>
    /// Base class of all recognized elements
    /// </summary>
    internal abstract class OmrElement
    {
        /// <summary>
        /// Number format with up to three optional decimals.
        /// </summary>
        internal const string DigitTemplate = "0.###";

        /// <summary>
        /// Position and size are stored as whole pixels; SetRect and GetRect convert to and from a
        /// rectangle.
        /// </summary>
        protected OmrElement()
        {
        }

        /// <summary>
        /// Gets or sets the imported element type.
        /// </summary>
        /// <value>
        /// the imported element type.
        /// </value>
        [JsonProperty("Type", Order = 1)]
        internal abstract string Type { get; set; }

        /// <summary>
        /// Gets or sets the imported element name.
        /// </summary>
        /// <value>
        /// the imported element name.
        /// </value>
        [JsonProperty("Name", Order = 2)]
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets the element width.
        /// </summary>
        /// <value>
        /// The element width.
        /// </value>
        [JsonProperty("Width", Order = 3), JsonConverter(typeof(IntegerConverter))]
        internal int Width { get; set; }

        /// <summary>
        /// Gets or sets the element height.
        /// </summary>
        /// <value>
        /// The element height.
        /// </value>
        [JsonProperty("Height", Order = 4), JsonConverter(typeof(IntegerConverter))]
        internal int Height { get; set; }

        /// <summary>
        /// Gets or sets the element top position from the top margin of the page.
        /// </summary>
        /// <value>
        /// The element top position
        /// </value>
        [JsonProperty("Top", Order = 5), JsonConverter(typeof(IntegerConverter))]
        internal int Top { get; set; }

        /// <summary>
        /// Gets or sets the element left position from the left margin of the page.
        /// </summary>
        /// <value>
        /// The element left position
        /// </value>
        [JsonProperty("Left", Order = 6), JsonConverter(typeof(IntegerConverter))]
        internal int Left { get; set; }

        /// <summary>
        /// Sets the size and position of element.
        /// </summary>
        /// <param name="mainRect">The mainRect parameter is model for new rectangle.</param>
        internal void SetRect(Rectangle mainRect)
        {
            Top = mainRect.Top;
            Left = mainRect.Left;
            Height = mainRect.Height;
            Width = mainRect.Width;
        }

        /// <summary>
        /// Gets the rectangular element
        /// </summary>
        internal Rectangle GetRect()
        {
            return new Rectangle(Left, Top, Width, Height);
        }
    }
}
