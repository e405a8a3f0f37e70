using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

/// <summary>
/// Saves the current transform and clip, resets the clip and applies a transform.
/// </summary>
internal sealed class ClipTransformOperation : ClipRestorerBase
{
    /// <summary>Initializes a new instance of the <see cref="ClipTransformOperation"/> class. </summary>
    /// <param name="matrix">The render source.</param>
    /// <param name="path">The backend state.</param>
    public ClipTransformOperation(RenderSource matrix, BackendState path)
        : base(matrix, path)
    {
    }

    /// <summary>Applies the operation. </summary>
    /// <param name="matrix">Matrix.</param>
    /// <param name="states">The drawing state.</param>
    protected override void RestoreClip(Matrix matrix, DrawingState states)
    {
        Graphics graphics = states.d<Graphics>();
        // Transform and a clone of the clip are saved before the clip is reset, so they can be
        // restored afterwards.
        states.t(graphics.Transform);
        states.v(graphics.Clip.Clone());
        states.v(matrix);
        graphics.ResetClip();
        Matrix invertMatrix = matrix.Clone();
        // Invert throws when the matrix is not invertible.
        invertMatrix.Invert();
        // The inverse moves this object into the new coordinate space, offsetting the transform
        // multiplied in below.
        states.jsy().Transform(invertMatrix);
        // A clone is passed so the graphics object does not share the caller's matrix.
        graphics.MultiplyTransform(matrix.Clone());
    }
}
