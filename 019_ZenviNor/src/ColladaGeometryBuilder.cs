/*
 * Builds the drawing page of a collada image. CreatePage hands the image's scene to a reader
 * chosen by a factory, and that reader fills the page. Page bounds come from the image's own min
 * and max points, and pen options go to DashPatternHelper.
 */
using ZenviNor.FileFormats.Collada;
using ZenviNor.ImageOptions;

/// <summary>
/// Builds the drawing pages of a collada image.
/// </summary>
internal sealed class ColladaGeometryBuilder : CadPageRenderer
{
    private ColladaImage GetColladaImage()
    {
        return (ColladaImage)GetSourceImage();
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        VisitableNode2 page = new VisitableNode2();
        // Uses "as" so that a source that is not a collada image, or one with no scene, gives an
        // empty page instead of an exception.
        ColladaImage image = GetSourceImage() as ColladaImage;
        if (image == null || image.GetCollada() == null || image.GetCollada().Scene == null)
        {
            return page;
        }

        // The holder wraps the scene and CreateHandler picks the reader for it; a null reader
        // leaves the page empty.
        ElementHolder holder = new DefaultTbzFactory(image.GetCollada().Scene);
        ColladaReaderBase reader = holder.CreateHandler();
        if (reader == null)
        {
            return page;
        }

        // The builder passes itself so that readers can use it while they add shapes under the
        // page.
        reader.ReadNode(holder, page, this, image.GetCollada());
        return page;
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        if (GetColladaImage() == null)
        {
            min = Vector3D2.Zero;
            max = Vector3D2.Zero;
            return false;
        }

        min = GetColladaImage().GetMinPoint();
        max = GetColladaImage().GetMaxPoint();
        return true;
    }

    internal override void ApplyPenOptions(PenOptions options)
    {
        DashPatternHelper.SetPenOptions(options);
    }
}
