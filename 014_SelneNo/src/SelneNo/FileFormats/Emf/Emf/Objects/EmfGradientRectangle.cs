namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// An array of RECTs that are indices into the points that are defined in the TriVertex. GRADIENT_TRIANGLE records specify mesh-based rendering, and have no fields in the union.
    /// </summary>
    public sealed class EmfGradientRectangle
        : EmfObject
    {
        /// <summary>
        /// A 32-bit unsigned integer that specifies the index into the TriVertex array that defines the upper-left location of the rectangle.
        /// </summary>
        private int upperLeft; // int

        /// <summary>
        /// A 32-bit unsigned integer that specifies the index into the TriVertex array that defines the lower-right location of the rectangle.
        /// </summary>
        private int lowerRight; // int

        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit unsigned integer that specifies the index into the TriVertex array that defines the upper-left location of the rectangle
        /// </summary>
        public int UpperLeft
        {
            get
            {
                return this.upperLeft;
            }

            set
            {
                // UpperLeft and LowerRight are indices, not coordinates. Neither setter checks
                // them against the vertex count or against each other.
                this.upperLeft = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit unsigned integer that specifies the index into the TriVertex array that defines the lower-right location of the rectangle
        /// </summary>
        public int LowerRight
        {
            get
            {
                return this.lowerRight;
            }

            set
            {
                // This is signed storage for an unsigned index, so an index above 2147483647 reads
                // back negative.
                this.lowerRight = value;
            }
        }
    }
}
