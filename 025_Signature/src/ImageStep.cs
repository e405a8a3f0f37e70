/// <summary>
/// Signing step that holds an image and, when finalized, registers the TIFF image loader singleton
/// as its page counter.
/// </summary>
internal sealed class ImageStep : VerifyOptionsHolder {
    private SelneNo.Image image;
    public ImageStep() {
    }
    public SelneNo.Image Image() {
        return this.image;
    }
    public void Image(SelneNo.Image value) {
        this.image = value;
    }
    internal override void OnFinalizeState() {
        SetPageCounter((ISaveHandler)SingletonBase<TiffImageLoader>.Instance());
    }
}
