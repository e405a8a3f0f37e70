/// <summary>
/// Rescales the brush viewport size by a CoefficientBlock's target-to-source ratios; any other
/// element type raises ArgumentException.
/// </summary>
sealed class ViewportScaler2 : ProcessorBase2
{
    public override void Process(Element5 graphics, bool istrue, IRenderState options)
    {
        CoefficientBlock block = graphics as CoefficientBlock;
        if (block == null)
        {
            throw new System.ArgumentException(base.GetType().Name + " can't create graphics for same type as " + graphics.GetType().Name);
        }
        PixelPoint size = options.GetBrush().GetViewport().GetSize();
        // Multiplies before dividing; for example, a width of 200 with target 3 and source 2 gives
        // 300.
        size.SetX(size.GetX() * block.GetTargetWidth() / block.GetSourceWidth());
        size.SetY(size.GetY() * block.GetTargetHeight() / block.GetSourceHeight());
        options.GetBrush().GetViewport().SetSize(size);
    }
}
