internal sealed partial class TextFrameWrapper : FillFormatContainer {
    private readonly Aspose.Slides.ITextFrame textFrame;
    /// <summary>
    /// textFrame is assigned before BuildContent runs on this instance, so the frame is already set
    /// during that call; the result is stored in cachedContent.
    /// </summary>
    public TextFrameWrapper(FillFormatContainer parent, DocumentNode2 node, Aspose.Slides.ITextFrame textFrame) : base(parent, node) {
        this.textFrame = textFrame;
        cachedContent = BuildContent((FillFormatContainer)this);
    }
    internal sealed partial class BulletFormat {
        private TextFrameWrapper.BulletOrigin origin;
        private Aspose.Slides.BulletType bulletType;
        private Aspose.Slides.NumberedBulletStyle numberedStyle;
        private ProviderHolder provider;
        /// <summary>
        /// The private constructor stores its four arguments through the Origin, BulletType,
        /// NumberedStyle and Provider members rather than writing the fields directly.
        /// </summary>
        private BulletFormat(TextFrameWrapper.BulletOrigin origin, Aspose.Slides.BulletType bulletType, Aspose.Slides.NumberedBulletStyle numberedStyle, ProviderHolder provider) {
            this.Origin = origin;
            this.BulletType = bulletType;
            this.NumberedStyle = numberedStyle;
            this.Provider = provider;
        }
    }
}
