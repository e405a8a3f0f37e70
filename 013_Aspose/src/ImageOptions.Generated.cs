/// <summary>
/// Settings holder for a render target, a palette and a bit depth.
/// </summary>
internal sealed class ImageOptions {
    private RenderTarget renderTarget;
    private ColorProfile2 palette;
    private int bitDepth = 1;
    public ImageOptions() {
    }
    public RenderTarget RenderTarget {
        get {
            return renderTarget;
        }
        set {
            renderTarget = value;
        }
    }
    /// <summary>
    /// Defaults to 1; only 1, 4 and 8 are accepted, and any other value throws while the old depth
    /// stays.
    /// </summary>
    public int BitDepth {
        get {
            return bitDepth;
        }
        set {
            switch (value) {
            case 1:
            case 4:
            case 8:
                bitDepth = value;
                return;
            }
            throw new System.NotSupportedException();
        }
    }
    public ColorProfile2 Palette {
        get {
            return palette;
        }
        set {
            palette = value;
        }
    }
}
