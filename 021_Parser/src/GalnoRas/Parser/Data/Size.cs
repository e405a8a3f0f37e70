using System.Globalization;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents size.
    /// </summary>
    public sealed class Size
    {
        /// <summary>
        /// Initializes size if <see cref="T:GalnoRas.Parser.Data.Size" />.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public Size(double width, double height)
        {
            // Zero is allowed for either side, and a size with both sides zero reports IsEmpty.
            // NaN passes these checks, because comparisons with NaN are false.
            if (width < 0d)
                throw new System.ArgumentOutOfRangeException("width");
            if (height < 0d)
                throw new System.ArgumentOutOfRangeException("height");
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets a value indicating whether size is an empty size.
        /// </summary>
        public bool IsEmpty { get { return this.Width == 0d && this.Height == 0d; } }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// Parses a size from a string representation.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <returns>Parsed size.</returns>
        public static Size Parse(string s)
        {
            // Parse and TryParse accept the same strings; Parse only turns a false result into an
            // ArgumentException.
            Size size;
            if (!TryParse(s, out size))
            {
                throw new System.ArgumentException("Incorrect string format.");
            }
            return size;
        }

        /// <summary>
        /// Parses a size from a string representation.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <param name="size"><see cref="T:GalnoRas.Parser.Data.Size" /></param>
        /// <returns>
        ///   <c>true</c> if the size was converted successfully; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string s, out Size size)
        {
            size = null;
            // Null or empty input fails at once, before splitting.
            if (string.IsNullOrEmpty(s))
                return false;
            // The text must contain exactly one ';'. Both halves are read with the invariant
            // culture, so "1.5; 2" parses as 1.5 by 2. Leading spaces are allowed by
            // NumberStyles.Float, and "1,5; 2" fails. ToString produces this same format, so its
            // output parses back.
            string[] array = s.Split(new char[]
            {
                ';'
            });
            double width;
            double height;
            if (array.Length != 2 || (!double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out width) || !double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out height)))
                return false;
            // A negative number that parses would make the constructor throw, so TryParse
            // returns false for input such as "-1; 2".
            if (width < 0d || height < 0d)
                return false;
            size = new Size(width, height);
            return true;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}; {1}", this.Width, this.Height);
        }
    }
}
