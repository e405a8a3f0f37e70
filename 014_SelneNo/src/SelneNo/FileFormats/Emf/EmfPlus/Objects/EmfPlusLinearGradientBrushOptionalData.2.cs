/*
 * Holds an optional transform matrix and an array of blend objects for a linear gradient brush.
 * Typed read-only views pick entries from that array by position.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusLinearGradientBrushOptionalData : EmfPlusStructureObjectType
    {
        private Matrix transformMatrix;
        private EmfPlusBlendBase[] blendPattern;

        public EmfPlusLinearGradientBrushOptionalData()
        {
        }

        public Matrix TransformMatrix
        {
            get { return this.transformMatrix; }
            set { this.transformMatrix = value; }
        }

        public EmfPlusBlendBase[] BlendPattern
        {
            get { return this.blendPattern; }
            set { this.blendPattern = value; }
        }

        public EmfPlusBlendColors BlendPatternAsPresetColors
        {
            // Returns null when the array is null or when slot 0 is not an EmfPlusBlendColors. A
            // non-null empty array throws IndexOutOfRangeException.
            get { return (this.BlendPattern != null) ? this.BlendPattern[0] as EmfPlusBlendColors : null; }
        }

        public EmfPlusBlendFactors BlendPatternAsBlendFactorsH
        {
            // The Length > 1 test guards slot 1, so a one-element array yields null instead of
            // throwing.
            get { return (this.BlendPattern != null && this.BlendPattern.Length > 1) ? this.BlendPattern[1] as EmfPlusBlendFactors : null; }
        }

        public EmfPlusBlendFactors BlendPatternAsBlendFactorsV
        {
            get { return (this.BlendPattern != null) ? this.BlendPattern[0] as EmfPlusBlendFactors : null; }
        }
    }
}
