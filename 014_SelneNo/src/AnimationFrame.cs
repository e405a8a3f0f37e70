/*
 * Stores one animation frame's display time, position offset, alpha-blending flag and disposal
 * method on top of a memory-cached image. The frame's own pixels are treated as the complete
 * frame, so GetFullFrame returns this instance and does no compositing.
 */
using SelneNo;

internal sealed class AnimationFrame : MemoryCachedImage, ITimedAnimationFrame, IAnimationFrame {
    private int frameTime;
    private int frameTop;
    private int frameLeft;
    private bool useAlphaBlending;
    private AnimationDisposalMethods disposalMethod;

    public int FrameTime { get => this.frameTime; set => this.frameTime = value; }

    public int FrameTop { get => this.frameTop; set => this.frameTop = value; }

    public int FrameLeft { get => this.frameLeft; set => this.frameLeft = value; }

    public bool UseAlphaBlending { get => this.useAlphaBlending; set => this.useAlphaBlending = value; }

    public AnimationDisposalMethods DisposalMethod { get => this.disposalMethod; set => this.disposalMethod = value; }

    public RasterImage GetFullFrame()
    {
        return this;
    }
}
