/*
 * A BaseFxResource subclass registered under TypeToolKey; its factory builds one and passes it to
 * BaseFxResource.amps with true.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    public sealed class ImfxResource : BaseFxResource
    {
        public const int TypeToolKey = 1819108984;

        public ImfxResource()
            : base(1819108984)
        {
        }

        internal static ImfxResource CreateImfx()
        {
            ImfxResource obj = new ImfxResource();
            // Imfx differs from IfxsResource here only in passing true instead of false.
            BaseFxResource.amps(obj, true);
            return obj;
        }
    }
}
