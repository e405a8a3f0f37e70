using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents a collection of blend factors that specify how much the starting
    /// color and the ending color contribute to points along the gradient
    /// </summary>
    public sealed class EmfPlusLinearGradientBrushOptionalData : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Transformation matrix
        /// </summary>
        private Matrix transformMatrix;
        private EmfPlusBlendBase[] blendPattern;
        /// <summary>
        /// Gets or sets the transform matrix.
        /// </summary>
        /// <value>The transform matrix.</value>
        public Matrix TransformMatrix
        {
            get { return transformMatrix; }
            set { transformMatrix = value; }
        }

        /// <summary>
        /// The helpers below read fixed slots of this array. Index 0 serves the preset colours and
        /// the V factors, and index 1 serves the H factors.
        /// </summary>
        public EmfPlusBlendBase[] BlendPattern
        {
            get { return blendPattern; }
            set { blendPattern = value; }
        }

        public EmfPlusBlendColors BlendPatternAsPresetColors
        {
            get
            {
                if (blendPattern != null)
                {
                    // The as cast yields null when slot 0 holds another blend kind, so a factors
                    // pattern gives null here.
                    return blendPattern[0] as EmfPlusBlendColors;
                }
                return null;
            }
        }

        public EmfPlusBlendFactors BlendPatternAsBlendFactorsH
        {
            get
            {
                // The length check makes a one-element pattern return null instead of throwing.
                if (blendPattern != null && blendPattern.Length > 1)
                {
                    return blendPattern[1] as EmfPlusBlendFactors;
                }
                return null;
            }
        }

        public EmfPlusBlendFactors BlendPatternAsBlendFactorsV
        {
            get
            {
                if (blendPattern != null)
                {
                    // Reads the same slot as BlendPatternAsPresetColors; which of the two is
                    // non-null depends on the element's runtime type.
                    return blendPattern[0] as EmfPlusBlendFactors;
                }
                return null;
            }
        }
    }
}
