using System;
using System.Drawing;
namespace ZenviNor.FileFormats.Cgm.Classes
{
    /// <summary>
    /// Represents the CGM color.
    /// </summary>
    public sealed class CgmColor : IEquatable<CgmColor>
    {
        private Color color = Color.Empty;
        /// <summary>
        /// A value of -1 means no palette index is in use, so the color is given directly.
        /// </summary>
        private int colorIndex = -1;

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set => color = value;
        }

        /// <summary>
        /// Gets or sets the color index.
        /// </summary>
        /// <value>
        /// The color index.
        /// </value>
        public int ColorIndex
        {
            get { return colorIndex; }
            set => colorIndex = value;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(CgmColor other)
        {
            // Both the index and the ARGB value must match. Comparing ToArgb ignores whether a
            // color is named, so Color.Red equals Color.FromArgb(255, 0, 0).
            if (other != null && this.ColorIndex == other.ColorIndex)
            {
                return this.Color.ToArgb() == other.Color.ToArgb();
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            CgmColor cgmColor = obj as CgmColor;
            if (cgmColor == null)
                return false;
            return this.Equals(cgmColor);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // This hash uses the ARGB value, as Equals does, so named and unnamed colors
            // with the same value hash alike.
            return this.ColorIndex.GetHashCode() ^ this.Color.ToArgb().GetHashCode();
        }

        public override string ToString()
        {
            // Index 0 and above prints as an indexed color; otherwise the direct color is printed.
            if (this.ColorIndex > -1)
                return string.Format(ResourceStrings2.GetString(-923287610), (object)this.ColorIndex);
            return string.Format(ResourceStrings2.GetString(-923287562), (object)this.Color);
        }
    }
}
