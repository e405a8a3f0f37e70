using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents font.
    /// </summary>
    public sealed class Font : IEquatable<Font>
    {
        private string name;
        private double size;
        private bool isItalic;
        private bool isBold;

        /// <summary>
        /// Gets empty font.
        /// </summary>
        public static readonly Font Empty = new Font(null, 0, false, false);

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="size">The size.</param>
        /// <param name="isItalic">Italic style enabled.</param>
        /// <param name="isBold">The bold style enabled.</param>
        public Font(string name, double size, bool isItalic, bool isBold)
        {
            this.setName(name == null ? string.Empty : name);
            this.setSize(size);
            this.setIsItalic(isItalic);
            this.setIsBold(isBold);
        }

        /// <summary>
        /// Gets the font name.
        /// </summary>
        /// <value>
        /// Font name.
        /// </value>
        public string Name
        {
            get { return this.name; }
        }

        private void setName(string value)
        {
            this.name = value;
        }

        /// <summary>
        /// Gets the font size.
        /// </summary>
        /// <value>
        /// Font size.
        /// </value>
        public double Size
        {
            get { return this.size; }
        }

        private void setSize(double value)
        {
            this.size = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is italic style enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is italic style enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsItalic
        {
            get { return this.isItalic; }
        }

        private void setIsItalic(bool value)
        {
            this.isItalic = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bold style enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is bold style enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsBold
        {
            get { return this.isBold; }
        }

        private void setIsBold(bool value)
        {
            this.isBold = value;
        }

        /// <summary>
        /// Indicates whether the font values are equal. 
        /// </summary>
        /// <param name="a">The first value to compare.</param>
        /// <param name="b">The second value to compare.</param>
        public static bool operator == (Font a, Font b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return false;
            return a.Equals(b);
        }

        /// <summary>
        /// Indicates whether the font values are not equal.
        /// </summary>
        /// <param name="a">The first value to compare.</param>
        /// <param name="b">The second value to compare.</param>
        public static bool operator != (Font a, Font b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type. 
        /// </summary>
        /// <param name="other"> An object to compare with this object.</param>
        public bool Equals(Font other)
        {
            if (other == null) return false;

            bool isSameName = Name == other.Name;
            bool isSameSize = Math.Abs(Size - other.Size) < 0.000001;
            bool isSameStyle = IsItalic == other.IsItalic && IsBold == other.IsBold;

            return isSameName && isSameSize && isSameStyle;
        }

        /// <summary> 
        /// Determines whether the specified object is equal to the current object. 
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param> 
        public override bool Equals(object obj)
        {
            return Equals(obj as Font);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="Font"/> object.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.GetHashCode() ^ this.IsItalic.GetHashCode() << 2 ^ this.IsBold.GetHashCode() << 4;
        }
    }
}
