/*
 * A cached pixel loader for one frame that uses the image's palette; releasing managed resources
 * hands itself to the shared script engine's nzs.
 */
using SelneNo;

internal sealed class FramePixelLoader : CachedPixelLoader {
    public FramePixelLoader(RasterCachedImage image, int frameIndex, int pageActiveFrame)
        : base(image, frameIndex, pageActiveFrame, image.Palette) {
    }

    protected override void ReleaseManagedResources() {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522879355), this);
    }
}
