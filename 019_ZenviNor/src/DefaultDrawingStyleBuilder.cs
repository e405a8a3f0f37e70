/// <summary>
/// Builds a Color5 of kind Pattern whose fill is a RasterBuffer made from this mask's bit depth,
/// width, height and data. The Position X and Y go to the rotation and skew setters, and cifw, cify
/// and IsVisible are copied across afterwards.
/// </summary>
internal sealed class DefaultDrawingStyleBuilder : BitmapMask
{
    public override Color5 __n7df54840a9523ef7eda7deca()
    {
        var style = new Color5();
        style.SetKind(ColorModel3.Pattern);

        var pattern = new RasterBuffer(BitDepth, Width, Height, MaskData);
        pattern.SetRotation(Position.GetX());
        pattern.SetSkew(Position.GetY());
        pattern.SetOffsetX(cifw);
        pattern.__na2b135b2369c880cd05099a3(cify);
        pattern.__nec9a41b9e83007c2f799e7e9(IsVisible);
        style.SetFillPattern(pattern);

        return style;
    }
}
