namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Represent text formatting information.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class Font : IEquatable<Font>
    {

        #region Fields

        /// <summary>
        /// Gets or sets font name.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets or sets font size.
        /// </summary>
        private double size;

        /// <summary>
        /// Gets or sets font is italic.
        /// </summary>
        private bool isItalic;

        /// <summary>
        /// Gets or sets font is bold.
        /// </summary>
        private bool isBold;
       
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class. 
        /// </summary>
        /// <param name="name">Name of the font.</param>
        /// <param name="size">Size of the font.</param>
        /// <param name="isItalic">if set to 'true' font will have italic style.</param>
        /// <param name="isBold">if set to 'true' font will have bold style.</param>
        public Font(string name, double size, bool isItalic, bool isBold)
        {
            // A null name becomes an empty string so that Equals and GetHashCode can use Name
            // without a null check.
            this.SetName(name == null ? string.Empty : name);
            this.SetSize(size);
            this.SetIsItalic(isItalic);
            this.SetIsBold(isBold);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets font name.
        /// </summary>
        public string Name => name;

        /// <summary>
        /// Sets font name.
        /// </summary>
        /// <param name="value">The font name.</param>        
        private void SetName(string value)
        {
            name = value;
        }

        /// <summary>
        /// Gets font size.
        /// </summary>
        public double Size => size;

        /// <summary>
        /// Sets font size.
        /// </summary>
        /// <param name="value">The font size.</param>        
        private void SetSize(double value)
        {
            size = value;
        }

        /// <summary>
        /// Gets a value indicating whether to italic.
        /// </summary>
        /// <value> <c>true</c> if italic; otherwise, <c>false</c>. </value>
        public bool IsItalic => isItalic;

        /// <summary>
        /// Sets a value indicating whether to italic.
        /// </summary>
        /// <param name="value"> <c>true</c> if italic; otherwise, <c>false</c>. </param>
        private void SetIsItalic(bool value)
        {
            isItalic = value;
        }

        /// <summary>
        /// Gets a value indicating whether to bold.
        /// </summary>
        /// <value> <c>true</c> if bold; otherwise, <c>false</c>. </value>
        public bool IsBold => isBold;

        /// <summary>
        /// Sets a value indicating whether to bold.
        /// </summary>
        /// <param name="value"> <c>true</c> if bold; otherwise, <c>false</c>. </param>
        private void SetIsBold(bool value)
        {
            isBold = value;
        }

        /// <summary>
        /// Represents an empty font.
        /// </summary>
        public static readonly Font Empty = new Font(null, 0, false, false);

        #endregion

        #region Operators

        /// <summary>
        /// Indicates whether 2 fonts are equal.
        /// </summary>
        /// <param name="a">First font.</param>
        /// <param name="b">Second font.</param>
        /// <returns><b>true</b> if fonts are equal, otherwise <b>false</b>.</returns>
        public static bool operator ==(Font a, Font b)
        {
            // Covers both operands null and the same instance before any member is read.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // Only a is checked; a null b is handled by Equals(Font).
            if (((object)a == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        /// <summary>
        /// Indicates whether 2 fonts are not equal.
        /// </summary>
        /// <param name="a">First font.</param>
        /// <param name="b">Second font.</param>
        /// <returns><b>true</b> if fonts are not equal, otherwise <b>false</b>.</returns>
        public static bool operator !=(Font a, Font b)
        {
            return !(a == b);
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Indicates whether the current font is equal to another font. 
        /// </summary>
        /// <param name="other">A document object to compare with.</param>
        /// <returns><b>true</b> if the current font is equal to the other font; otherwise, <b>false</b>.</returns>
        public bool Equals(Font other)
        {
            // This calls the overloaded operator, which gets here with a non-null this and tests
            // ReferenceEquals(this, null) first, so there is no recursion loop.
            if (other == null)
            {
                return false;
            }

            bool result1 = Name == other.Name;
            // Sizes within 0.000001 count as equal, e.g. 12.0 and 12.0000005.
            bool result2 = Math.Abs(Size - other.Size) < 0.000001;
            bool result3 = IsItalic == other.IsItalic;
            bool result4 = IsBold == other.IsBold;

            return result1 && result2 && result3 && result4;
        }

        /// <summary>
        /// Indicates whether the current font is equal to another object. 
        /// </summary>
        /// <param name="obj">An object to compare with.</param>
        /// <returns><b>true</b> if the current font is equal to the <b>obj</b> parameter; otherwise, <b>false</b>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Font);
        }

        /// <summary>
        /// Gets has code information.
        /// </summary>
        /// <returns>Hash information.</returns>
        public override int GetHashCode()
        {
            // Size is left out, as Equals compares it with a tolerance.
            int result = Name.GetHashCode();
            // The bool flags are shifted to different bits so italic and bold do not cancel each
            // other in the XOR.
            result = result ^ (IsItalic.GetHashCode() << 2);
            result = result ^ (IsBold.GetHashCode() << 4);
            return result;
        }
        #endregion

        }
    }
