/*
 * Extends rM with one Render overload per shape type and RasterImage2, chosen by the argument's
 * compile-time type, plus rendering into a bitmap and creating a surface from Graphics.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IShapeRenderer : rM
{
    void Render(aT shape);
    void Render(jo shape);
    void Render(lN shape);
    void Render(nP shape);
    void Render(RasterImage2 image);
    void RenderToBitmap(RasterImage2 image, Aspose.Drawing.Bitmap bitmap, Aspose.Drawing.Graphics graphics);
    BlockRegion CreateSurface(Aspose.Drawing.Graphics graphics);
}
