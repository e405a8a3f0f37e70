/*
 * Adapts an ICryptoTransform to the OK base. The block size, the reuse flag and both transform
 * calls are forwarded unchanged to the wrapped instance.
 */
using System.Security.Cryptography;

internal sealed class CryptoTransformWrapper : OK
{
    private ICryptoTransform transform;

    public CryptoTransformWrapper(ICryptoTransform transform)
    {
        this.transform = transform;
    }

    /// <summary>
    /// Disposal passes through, so the wrapped transform is disposed together with the wrapper.
    /// </summary>
    public override void Dispose()
    {
        transform.Dispose();
    }

    public override bool CanReuseTransform
    {
        get
        {
            return transform.CanReuseTransform;
        }
    }

    public override int InputBlockSize
    {
        get
        {
            return transform.InputBlockSize;
        }
    }

    public override int TransformBlock(byte[] d, int v, int c, byte[] t, int n)
    {
        return this.transform.TransformBlock(d, v, c, t, n);
    }

    public override byte[] TransformFinalBlock(byte[] d, int v, int c)
    {
        return this.transform.TransformFinalBlock(d, v, c);
    }
}
