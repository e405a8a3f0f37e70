using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Watermark text options
    /// </summary>
    /// <seealso cref="WatermarkOptions" />
    [Serializable]
    [ComVisibleAttribute(false)]
    public sealed class WatermarkTextOptions : WatermarkOptions
    {
        /// <summary>
        /// Text is fixed at construction, so the Text part of equality cannot change afterwards.
        /// </summary>
        private readonly string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="WatermarkTextOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public WatermarkTextOptions(string text)
        {
            _text = text;
            Color = Color.Black;
            WatermarkFont = Font.CreateDefault();
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text value
        /// </value>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font settings
        /// </value>
        public Font WatermarkFont { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// Text color
        /// </value>
        public Color Color { get; set; }

        /// <summary>
        /// This list covers the base-class properties as well. A property left out of it is ignored
        /// when comparing, so instances that differ only in that property compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Text;
            yield return WatermarkFont;
            yield return Color;
            yield return Width;
            yield return Height;
            yield return Top;
            yield return Left;
            yield return RotationAngle;
            yield return Transparency;
            yield return Background;
            yield return AutoAlign;
        }

        internal string ToHexColor()
        {
            // Only red, green and blue are written, each as two uppercase hex digits, and alpha is
            // dropped. For example, R=255, G=128, B=0 gives "#FF8000", and the default black gives
            // "#000000".
            return string.Format("#{0}{1}{2}", Color.R.ToString("X2"), Color.G.ToString("X2"), Color.B.ToString("X2"));
        }
    }
}
