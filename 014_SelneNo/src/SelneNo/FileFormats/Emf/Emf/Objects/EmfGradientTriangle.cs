namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// An array of EMFGradientTriangle objects (explicitly typed as ULONGs).
    /// </summary>
    public sealed class EmfGradientTriangle
        : EmfObject
    {
        // An array of ULONGs that are indices into the points that are defined in the TriVertex. GRADIENT_RECT records specify either H or V tessellation, and contain RECT objects in the Union.

        /// <summary>
        /// An unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        private int vertex1; // uint

        /// <summary>
        /// An unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        private int vertex2; // uint

        /// <summary>
        /// An unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        private int vertex3; // uint

        /// <summary>
        /// Gets or sets <see cref="int"/> an unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        /// <remarks>
        /// EMF specs doesn't define signedness of this property.
        /// </remarks>
        public int Vertex1
        {
            get
            {
                return this.vertex1;
            }

            set
            {
                // Each vertex is an index into the vertex array, not a point. The three indices
                // are stored independently with no bounds or duplicate check, so two equal indices
                // are kept.
                this.vertex1 = value;
            }
        }
        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        /// <remarks>
        /// EMF specs doesn't define signedness of this property.
        /// </remarks>
        public int Vertex2
        {
            get
            {
                return this.vertex2;
            }

            set
            {
                // The field is int while the value is a ULONG. Cast with (uint) to recover indices
                // above 2147483647, which read back negative here.
                this.vertex2 = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the index into the TriVertex array for the vertex of the triangle.
        /// </summary>
        /// <value>An unsigned integer</value>
        /// <remarks>
        /// EMF specs doesn't define signedness of this property.
        /// </remarks>
        public int Vertex3
        {
            get
            {
                return this.vertex3;
            }

            set
            {
                // The vertex order is kept exactly as set. Nothing sorts or normalises the three
                // indices.
                this.vertex3 = value;
            }
        }
    }
}
