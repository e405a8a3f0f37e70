/*
 * Stores the parameters of a convolution filter: kernel dimensions and weights, bias, divisor,
 * offsets, edge mode and whether alpha is kept. The setters store values as given with no checks,
 * so nothing here ties the kernel length to width times height.
 */
using Aspose.Rendering.Garmenix.Filters;

internal sealed class ConvolutionFilterSettings : SizedFilter
{
    private int kernelWidth;

    private int kernelHeight;

    /// <summary>
    /// The array is kept by reference, so changing it after SetKernel also changes these settings.
    /// </summary>
    private float[] kernel;

    private float bias;

    private float divisor;

    private int offsetX;

    private int offsetY;

    private EdgeMode edge;

    private bool preserveAlpha;

    public int GetKernelWidth()
    {
        return kernelWidth;
    }

    public void SetKernelWidth(int a)
    {
        kernelWidth = a;
    }

    public int GetKernelHeight()
    {
        return kernelHeight;
    }

    public void SetKernelHeight(int a)
    {
        kernelHeight = a;
    }

    public float[] GetKernel()
    {
        return kernel;
    }

    public void SetKernel(float[] a)
    {
        kernel = a;
    }

    public float GetBias()
    {
        return bias;
    }

    public void SetBias(float a)
    {
        bias = a;
    }

    public float GetDivisor()
    {
        return divisor;
    }

    public void SetDivisor(float a)
    {
        divisor = a;
    }

    /// <summary>
    /// GetOffsetX2 and GetOffsetY2 return what SetOffsetX and SetOffsetY stored.
    /// </summary>
    public int GetOffsetX2()
    {
        return offsetX;
    }

    public void SetOffsetX(int a)
    {
        offsetX = a;
    }

    public int GetOffsetY2()
    {
        return offsetY;
    }

    public void SetOffsetY(int a)
    {
        offsetY = a;
    }

    public EdgeMode GetEdge()
    {
        return edge;
    }

    public void SetEdge(EdgeMode a)
    {
        edge = a;
    }

    public bool GetPreserveAlpha()
    {
        return preserveAlpha;
    }

    public void SetPreserveAlpha(bool a)
    {
        preserveAlpha = a;
    }
}
