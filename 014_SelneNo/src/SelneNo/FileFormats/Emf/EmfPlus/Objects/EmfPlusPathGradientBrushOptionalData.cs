using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents the optional data used for path and rectangular gradient brushes
    /// </summary>
    public sealed class EmfPlusPathGradientBrushOptionalData : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Transformation matrix
        /// </summary>
        private Matrix transformMatrix;
        /// <summary>
        /// Blend pattern
        /// </summary>
        private EmfPlusBlendBase blendPattern;
        /// <summary>
        /// Focus scale data
        /// </summary>
        private EmfPlusFocusScaleData focusScaleData;
        /// <summary>
        /// Gets or sets the transform matrix.
        /// </summary>
        /// <value>The transform matrix.</value>
        public Matrix TransformMatrix
        {
            // Stored by reference. Null is accepted, and nothing here checks it against the brush
            // data flags.
            get { return this.transformMatrix; }
            set { this.transformMatrix = value; }
        }
        /// <summary>
        /// Gets or sets the blend pattern.
        /// </summary>
        /// <value>The blend pattern.</value>
        public EmfPlusBlendBase BlendPattern
        {
            // Holds a single blend, unlike the linear brush optional data, which keeps an array
            // and picks slots by index.
            get { return this.blendPattern; }
            set { this.blendPattern = value; }
        }
        /// <summary>
        /// Gets or sets the focus scale data.
        /// </summary>
        /// <value>The focus scale data.</value>
        public EmfPlusFocusScaleData FocusScaleData
        {
            // May be null; stored as given.
            get { return this.focusScaleData; }
            set { this.focusScaleData = value; }
        }
    }
}
