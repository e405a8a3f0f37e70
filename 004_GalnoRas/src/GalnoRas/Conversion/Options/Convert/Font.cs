using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Represents an immutable font used to draw text.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public class Font : ValueObject
    {
        /// <summary>
        /// Family name and size are fixed at construction; the three style flags below stay
        /// settable after that.
        /// </summary>
        private readonly string familyName;
        private readonly float size;
        private bool bold;
        private bool italic;
        private bool underline;

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class.
        /// </summary>
        /// <param name="fontFamilyName">Font family name.</param>
        /// <param name="size">Font size.</param>
        public Font(string fontFamilyName, float size)
        {
            this.familyName = fontFamilyName;
            this.size = size;
        }

        /// <summary>
        /// Gets a font family name.
        /// </summary>
        public string FamilyName
        {
            get
            {
                return this.familyName;
            }
        }

        /// <summary>
        /// Gets a font size.
        /// </summary>
        public float Size
        {
            get
            {
                return this.size;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font is bold.
        /// </summary>
        public bool Bold
        {
            get
            {
                return this.bold;
            }

            set
            {
                this.bold = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font is italic.
        /// </summary>
        public bool Italic
        {
            get
            {
                return this.italic;
            }

            set
            {
                this.italic = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font is underline.
        /// </summary>
        public bool Underline
        {
            get
            {
                return this.underline;
            }

            set
            {
                this.underline = value;
            }
        }

        /// <summary>
        /// Returns a regular-weight 20-point Arial, since the style flags start false.
        /// </summary>
        internal static Font CreateDefault()
        {
            return new Font("Arial", 20);
        }

        /// <summary>
        /// Builds a new font rather than changing this one, so holders of the original keep its
        /// size. The constructor takes only family and size, so each style flag has to be copied
        /// here by hand.
        /// </summary>
        internal Font WithSize(float newSize)
        {
            var font = new Font(this.FamilyName, newSize);

            font.Bold = this.Bold;
            font.Italic = this.Italic;
            font.Underline = this.Underline;
            return font;
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // All five values take part in equality, the settable style flags included, so
            // changing Bold alters how the font compares.
            yield return this.FamilyName;
            yield return this.Size;
            yield return this.Bold;
            yield return this.Italic;
            yield return this.Underline;
        }
    }
}
