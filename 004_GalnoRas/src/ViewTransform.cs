/*
 * Keeps the view's page transform as the product translate × image × state and caches it in
 * pageMatrix. Every change clears the cache and notifies observers. Translate carries only the
 * zoom scale, image accumulates concatenated transforms, and state takes changes through
 * ApplyMatrix. Concatenate returns the previous translate and state pair, which SetState can later
 * restore together with an image matrix.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal sealed class ViewTransform : ObserverBase
{
    [Index]
    private readonly RecordProcessor processor;
    private TransformMatrix pageMatrix;
    private TransformMatrix translateMatrix = new TransformMatrix();
    private TransformMatrix imageMatrix = new TransformMatrix();
    private TransformMatrix stateMatrix = new TransformMatrix();
    private float imageScale = 1.0f;

    public ViewTransform(RecordProcessor processor)
    {
        this.processor = processor;
    }

    public ValuePair2 GetTransform()
    {
        return new ValuePair2(this.translateMatrix, this.stateMatrix);
    }

    public void SetState(ValuePair2 state, TransformMatrix additionalMatrix)
    {
        translateMatrix = state.GetFirst();
        stateMatrix = state.GetSecond();
        imageMatrix = additionalMatrix;
        ChangeMatrix();
    }

    public ValuePair2 Concatenate(TransformMatrix matrix)
    {
        ValuePair2 previousState = new ValuePair2(translateMatrix, stateMatrix);
        // Cloned so that a matrix shared with SetState's caller is not changed in place; the old
        // state is folded in, and state restarts as identity.
        imageMatrix = imageMatrix.Clone();
        imageMatrix.Multiply(stateMatrix);
        imageMatrix.Multiply(matrix);
        stateMatrix = new TransformMatrix();

        // An identity matrix leaves the product unchanged, since state was only moved into image,
        // so the cached matrix stays valid.
        if (!matrix.IsIdentity())
            ChangeMatrix();

        return previousState;
    }

    public void ApplyMatrix(TransformMatrix matrix, BlendValue mode)
    {
        switch (mode)
        {
            case BlendValue.Reset:
                stateMatrix = new TransformMatrix();
                break;
            case BlendValue.Prepend:
                stateMatrix = stateMatrix.Clone();
                stateMatrix.Multiply(matrix, MatrixOrder.Prepend);
                break;
            case BlendValue.Append:
                stateMatrix = stateMatrix.Clone();
                stateMatrix.Multiply(matrix, MatrixOrder.Append);
                break;
            case BlendValue.Replace:
                // Replace keeps the caller's instance; Prepend and Append clone before
                // multiplying, so that instance is not modified here.
                stateMatrix = matrix;
                break;
            default:
                throw new ArgumentOutOfRangeException("mode");
        }

        ChangeMatrix();
    }

    public void SetZoom(ArgbColor2 size, double zoom)
    {
        translateMatrix = new TransformMatrix();
        // The scale factor comes from the processor's store for this zoom and size, and it is also
        // kept for GetScale.
        float scale = (float)processor.GetStore().GetScaleFactor(zoom, size);
        translateMatrix.Scale(scale, scale);
        imageScale = scale;
        ChangeMatrix();
    }

    private void ChangeMatrix()
    {
        pageMatrix = null; // Clear cache of page matrix
        NotifyAll();
    }

    [SpecialName]
    public override TransformMatrix GetDescriptor()
    {
        if (pageMatrix == null)
        {
            // Unite matrices into one
            pageMatrix = this.translateMatrix.Clone();
            pageMatrix.Multiply(this.imageMatrix);
            pageMatrix.Multiply(this.stateMatrix);
        }

        return pageMatrix;
    }

    public float GetScale()
    {
        return this.imageScale;
    }
}
