using System;
using System.Drawing;
using GalnoRas.Viewer.Drawing;


namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents the watermark configuration.
    /// </summary>
    public class Watermark
    {
        private readonly string text;
        private Argb32Color color;
        private Position position;
        /// <summary>
        /// Null until set.
        /// </summary>
        private string fontName;
        /// <summary>
        /// Starts at FullSize. The setter ignores null, so Size is never null.
        /// </summary>
        private Size size = Size.FullSize;

        /// <summary>
        /// Represents the <c>Watermark</c> constructor.
        /// </summary>
        /// <param name="text">Watermark text.</param>
        public Watermark(string text)
        {
            // Both null and empty text are rejected. The text is readonly after this point.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), "text");
            }

            this.text = text;
            // The default is red and diagonal. The RGB color is turned into ARGB by the explicit
            // cast.
            this.Color = (Argb32Color)Rgb24Color.KnownColors.CssLevel1.Red;
            Position = Position.Diagonal;
        }

        /// <summary>
        /// Gets the watermark text.
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gets or sets watermark color.
        /// </summary>
        public Argb32Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        /// <summary>
        /// Gets or sets watermark position.
        /// </summary>
        public Position Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Gets or sets watermark size.
        /// </summary>
        public Size Size
        {
            get { return this.size; }
            set
            {
                // A null assignment is dropped silently and the previous size is kept.
                if (value != null)
                {
                    this.size = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets font name. Font must be installed on current machine.
        /// </summary>
        public string FontName
        {
            get { return this.fontName; }
            set { this.fontName = value; }
        }
    }
}
