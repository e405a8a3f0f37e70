/*
 * Creates pages of the requested width and height and supplies the identity transform (1, 0, 0, 1,
 * 0, 0) as the default.
 */
using System;
using Aspose.Rendering;

[Label]
internal sealed class PageFactory : IPageFactory {
    public PageFactory()
    {
    }
    public Aspose.Rendering.GarmenixPage CreatePage(Single width, Single height) => new GarmenixPage(width, height);
    public Transform2D GetDefaults()=> new Transform2D(1f, 0f, 0f, 1f, 0f, 0f);
}
