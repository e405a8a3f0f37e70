/// <summary>
/// Pixel state at a position in a buffer, using the buffer's color profile; resetting releases the
/// image and clears its host before the base reset runs.
/// </summary>
internal sealed class PaintStepState : PixelStateBase
{
    public PaintStepState(PixelBuffer3 image, int x, int y)
        : base(image, x, y, image.GetColorProfile())
    {
    }

    protected override void ResetTarget()
    {
        ProcessingHelper.Release(this.Image);
        this.Image.SetHost(null, null);
        base.ResetTarget();
    }
}
