/// <summary>
/// Rescales the page transform's size by the record's X and Y ratios, rounding half up while
/// keeping its location, then refreshes the mapping transform. For example, width 800 with ratio
/// 3/4 becomes 600.
/// </summary>
internal sealed class ViewportScaler : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        ScaleExtentRecord record = (ScaleExtentRecord)(object)key;
        IntRectangle pageRect = context.GetPageTransform();
        float width = pageRect.GetWidth();
        pageRect = context.GetPageTransform();
        float height = pageRect.GetHeight();
        pageRect = context.GetPageTransform();
        int num = (int)(width * record.GetXNumerator() / record.GetXDenominator() + 0.5);
        int num2 = (int)(height * record.GetYNumerator() / record.GetYDenominator() + 0.5);
        context.SetPageTransform(new IntRectangle(pageRect.GetLocation(), new PixelPoint(num, num2)));
        context.UpdateMappingTransform();
    }
}
