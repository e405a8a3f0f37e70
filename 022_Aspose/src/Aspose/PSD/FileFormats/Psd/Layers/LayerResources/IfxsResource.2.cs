/*
 * A BaseFxResource subclass registered under TypeToolKey; its factory builds one and passes it to
 * BaseFxResource.amps with false.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    public sealed class IfxsResource : BaseFxResource
    {
        public const int TypeToolKey = 1818654835;

        public IfxsResource()
            : base(1818654835)
        {
        }

        internal static IfxsResource CreateIfxs()
        {
            IfxsResource obj = new IfxsResource();
            // Ifxs differs from ImfxResource here only in passing false instead of true.
            BaseFxResource.amps(obj, false);
            return obj;
        }
    }
}
