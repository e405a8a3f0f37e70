/// <summary>
/// Handles blocks by their layout kind.
/// </summary>
internal sealed class NodeProcessor : NodeHandler
{
    public NodeProcessor(ActivationToggle d)
    {
        this.toggle = d;
    }
    /// <summary>
    /// Dispatches on the block's kind. CreatePen blocks go to the toggle together with the sink,
    /// and the other listed create kinds are skipped. Any other kind falls through with no action.
    /// </summary>
    internal override void ProcessNode(BlockBase d, TokenSink e)
    {
        switch (d.GetKind())
        {
            case LayoutKind.CreatePen:
            {
                toggle.ToggleState(d, e);
                break;
            }
            case LayoutKind.CreatePenIndirect:
            case LayoutKind.ExtCreatePen:
            case LayoutKind.CreateBrushIndirect:
            case LayoutKind.CreateFontIndirect:
            case LayoutKind.CreatePalette:
            case LayoutKind.CreateDibPatternBrush:
            case LayoutKind.CreateMonoBrush:
            {
                d.Skip();
                break;
            }
        }
    }
    /// <summary>
    /// Set once by the constructor and used only for CreatePen blocks.
    /// </summary>
    private ActivationToggle toggle;
}
