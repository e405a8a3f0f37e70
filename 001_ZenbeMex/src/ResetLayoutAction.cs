/// <summary>
/// Reset action whose Apply replaces the canvas state with a fresh GraphicsState2 keeping only the
/// current initial transform.
/// </summary>
internal sealed class ResetLayoutAction : BlockBase
{
    public ResetLayoutAction(BlockSource section)
        : base(LayoutKind.Reset, section, 0) { }

    internal override void Apply()
    {
        GetCanvas().SetState(new GraphicsState2(GetCanvas().GetState().GetInitialTransform()));
    }
}
