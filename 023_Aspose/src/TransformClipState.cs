using D = System.Drawing;

internal sealed class TransformClipState : ClipStateBase
{
    public TransformClipState(EmfContext context, FontSource fontSource) : base(context, fontSource) { }

    protected override void ApplyMatrixWithClip(System.Drawing.Drawing2D.Matrix matrix, GraphicsState3 state)
    {
        System.Drawing.Graphics g = state.GetTarget<System.Drawing.Graphics>();

        // Transform and clip are stored before ResetClip, which would discard the clip. The clip
        // getter returns a copy, so the reset leaves the stored copy intact.
        state.SetContextTransform(g.Transform);
        state.SetClipRegionInContext(g.Clip);
        state.SetMatrixInContext(matrix);

        g.ResetClip();

        // Undo the effect of previous transformations
        System.Drawing.Drawing2D.Matrix matrixI = matrix.Clone();
        matrixI.Invert();

        // Transform the clip with previous reverse transformations
        state.GetClipRegionFromContext().Transform(matrixI);
        matrixI.Dispose();

        g.MultiplyTransform(matrix);
    }
}
