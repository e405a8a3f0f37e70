/*
 * A boolean layer resource under TypeToolKey whose Knockout property reads and writes the
 * inherited Value; it can be built from a flag, from raw bytes, or with no arguments, which yields
 * false.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    public class KnkoResource : BooleanResource
    {
        public bool Knockout
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        /// <summary>
        /// The constructors repeat this number as a literal rather than reading this constant.
        /// </summary>
        public const int TypeToolKey = 1802398575;

        public KnkoResource(bool knockout)
            : base(1802398575, knockout)
        {
        }

        public KnkoResource()
            : this(false)
        {
        }

        public KnkoResource(byte[] data)
            : base(1802398575, data)
        {
        }
    }
}
