/*
 * Renders an SvgImage as one vector page. The page bounds run from the origin to the image width
 * and height. CreatePage builds a renderer from the cached image, using settings sized from the
 * image and colored from the rasterization options, and returns its first child node.
 */
using ZenviNor.FileFormats.Svg;
using ZenviNor.ImageOptions;

internal sealed class SvgImageSource : CadPageRenderer
{
    private SvgImage GetSvgImage()
    {
        return (SvgImage)this.GetSourceImage();
    }

    protected override bool GetPageBounds(int num, out Vector3D2 min, out Vector3D2 max)
    {
        min = new Vector3D2(0.0, 0.0);
        // The page number is ignored, so every page gets the same box.
        max = new Vector3D2(this.GetSvgImage().Width, this.GetSvgImage().Height);
        return true;
    }

    protected override ImageFormatKind2 GetPageOrientation()
    {
        return ImageFormatKind2.Vector;
    }

    protected override VisitableNode2 CreatePage(int num)
    {
        var cachedImage = this.GetSvgImage().GetCachedImage();
        var renderSettings = this.CreateRenderSettings();
        var pages = cachedImage.CreateRenderer(renderSettings, this.renderBackend, this.GetSvgImage().Bounds);
        // Null when the renderer yields no children.
        if (pages != null && pages.ChildCount() > 0)
        {
            return (VisitableNode2)pages[0];
        }

        return null;
    }

    private ImageBase CreateRenderSettings()
    {
        var sceneState = new ObjectSceneState();
        var renderSettings = new RenderSettings11();
        renderSettings.SetOffsetX(1.0f);
        renderSettings.SetOffsetY(1.0f);
        renderSettings.SetBackground(this.GetRasterizationOptions().BackgroundColor);
        // Width / 0.75 * 1.33, so 300 becomes 400 and then 532; the height is scaled the same way.
        renderSettings.SetWidth(this.GetSvgImage().Width / 0.75f * 1.33f);
        renderSettings.SetHeight(this.GetSvgImage().Height / 0.75f * 1.33f);
        renderSettings.SetForeground(this.GetRasterizationOptions().DrawColor);
        sceneState.SetLoader(renderSettings);
        return sceneState;
    }

    internal override void ApplyPenOptions(PenOptions penOptions)
    {
        DashPatternHelper.SetPenOptions(penOptions);
    }
}
