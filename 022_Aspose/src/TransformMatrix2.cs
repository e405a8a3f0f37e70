/*
 * Holds a six-element matrix together with origin and point fields, a cache and scalar values. The
 * constructor builds the starting matrix and then calls Reset.
 */
using Aspose.PSD;

internal sealed partial class TransformMatrix2
{
    private double[] elements;
    private bool flag;
    private double value;
    private Aspose.PSD.PointF origin;
    private Aspose.PSD.PointF pointA;
    private Aspose.PSD.PointF pointB;
    private double[] cache;
    private double factor;

    public TransformMatrix2()
    {
        this.elements = new double[6];
        // The other four entries stay 0, so setting entries 0 and 3 to 1 gives the identity in a
        // 2x3 affine layout.
        this.elements[0] = 1;
        this.elements[3] = 1;
        this.Reset();
    }
}
