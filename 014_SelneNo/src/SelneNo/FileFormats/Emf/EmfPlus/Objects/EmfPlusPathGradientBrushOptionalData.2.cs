/*
 * Holds the optional parts of a path gradient brush: a transform matrix, a single blend object and
 * focus scale data. Each may stay null, because the constructor sets none of them, and each
 * property stores its value unchanged.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPathGradientBrushOptionalData : EmfPlusStructureObjectType
    {
        private Matrix transformMatrix;
        private EmfPlusBlendBase blendPattern;
        private EmfPlusFocusScaleData focusScaleData;

        public EmfPlusPathGradientBrushOptionalData()
        {
        }

        public Matrix TransformMatrix
        {
            get { return this.transformMatrix; }
            set { this.transformMatrix = value; }
        }

        public EmfPlusBlendBase BlendPattern
        {
            get { return this.blendPattern; }
            set { this.blendPattern = value; }
        }

        public EmfPlusFocusScaleData FocusScaleData
        {
            get { return this.focusScaleData; }
            set { this.focusScaleData = value; }
        }
    }
}
