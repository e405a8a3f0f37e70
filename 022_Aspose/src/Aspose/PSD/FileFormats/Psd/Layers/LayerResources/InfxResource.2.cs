/*
 * A boolean layer resource under TypeToolKey whose BlendInteriorElements property reads and writes
 * the inherited Value; it can be built from a flag, from raw bytes, or with no arguments, which
 * yields false.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    public class InfxResource : BooleanResource
    {
        public bool BlendInteriorElements
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        /// <summary>
        /// The constructors repeat this number as a literal, so changing the constant alone does
        /// not change the key they use.
        /// </summary>
        public const int TypeToolKey = 1768842872;

        public InfxResource(bool blendInteriorElements)
            : base(1768842872, blendInteriorElements)
        {
        }

        public InfxResource()
            : this(false)
        {
        }

        public InfxResource(byte[] data)
            : base(1768842872, data)
        {
        }
    }
}
