using System;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Css.Properties;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// You can use this class as a web font representation for WordProcessing replacements.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class WebFont : IEquatable<WebFont>, ICloneable
    {
        /// <summary>
        /// Internal constructor, so code outside the assembly can only receive instances or clone
        /// them. Every value, including a null Name, is stored unchanged.
        /// </summary>
        internal WebFont(ArgbColor color, FontWeight weight, FontStyle style, TextDecorationLineType line,
            FontSize size, string name)
        {
            Color = color;
            Weight = weight;
            Style = style;
            Line = line;
            Size = size;
            Name = name;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public ArgbColor Color { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        public FontWeight Weight { get; set; }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        public FontStyle Style { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        public TextDecorationLineType Line { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public FontSize Size { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Creates a clone using deep copy.
        /// </summary>
        /// <returns>Clone object</returns>
        public WebFont Clone()
        {
            // Members are copied by assignment into a new instance, so the clone is independent of
            // the original only as far as the member types are value types or immutable, as string
            // is.
            return new WebFont(
                this.Color, this.Weight, this.Style, this.Line, this.Size, this.Name);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// The first check returns true for the same instance and for two nulls, so the next check
        /// sees at most one null.
        /// </summary>
        private static bool AreEqual(WebFont objA, WebFont objB)
        {
            if (objA == objB)
            {
                return true;
            }

            if (objB == null || objA == null)
            {
                return false;
            }

            // Name uses ordinal comparison, so case and culture matter: "Arial" and "arial" make
            // two fonts unequal. Two null names count as equal.
            return (objA.Line == objB.Line) &&
                (objA.Size == objB.Size) &&
                (objA.Style == objB.Style) &&
                (objA.Color == objB.Color) &&
                (objA.Weight == objB.Weight) &&
                string.Equals(objA.Name, objB.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether the specified <see cref="WebFont"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="WebFont"/> to compare with this instance.</param>
        /// <returns>true if the specified object is equal to this instance; otherwise, false.</returns>
        public bool Equals(WebFont other)
        {
            return AreEqual(this, other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="WebFont"/> to compare with this instance.</param>
        /// <returns>true if the specified object is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Null fails before the type test, and an object of any other type gives false rather
            // than an invalid-cast exception.
            if (Validator.IsNull(obj))
            {
                return false;
            }

            return obj is WebFont && this.Equals((WebFont)obj);
        }
    }
}
