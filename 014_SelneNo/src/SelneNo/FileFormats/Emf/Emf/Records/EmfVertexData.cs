using SelneNo.FileFormats.Emf.Emf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EmfVertexData
    /// </summary>
    public sealed class EmfVertexData
    {
        /// <summary>
        /// Gets or sets the vertex objects.
        /// </summary>
        /// <value>
        /// The vertex objects.
        /// </value>
        public EmfTriVertex[] VertexObjects { get; set; }

        /// <summary>
        /// Gets or sets the vertex indexes.
        /// </summary>
        /// <value>
        /// The vertex indexes.
        /// </value>
        public EmfGradientRectangle[] VertexIndexes { get; set; }

        /// <summary>
        /// Gets or sets the vertex padding.
        /// </summary>
        /// <value>
        /// The vertex padding.
        /// </value>
        public byte[] VertexPadding { get; set; }
    }
}
