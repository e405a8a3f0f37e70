/// <summary>
/// Divides the value from boxb(i) by the transform's Y scale, storing the result as Height when
/// that scale equals M22 and as Width otherwise. Scale 2 and value 10 give 5.
/// </summary>
internal sealed class ScaleSizeCalculator : SizedItem
{
    protected override SelneNo.SizeF ComputeSize(int i, BoundedText state)
    {
        SelneNo.SizeF size = new SelneNo.SizeF();
        float factor = MatrixUtil.GetScaleY(transform);
        float w = 1f / factor;

        float advance = __n947d7b4d1098a035dacca26b().boxb(i) * w;
        if (factor == transform.M22)
        {
            size.Height = advance;
        }
        else
        {
            size.Width = advance;
        }

        return size;
    }
}
