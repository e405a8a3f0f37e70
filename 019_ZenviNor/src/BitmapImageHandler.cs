/*
 * Renders a bitmap source as a single page. The page bounds are the image's pixel size, and the
 * page content comes from vectorizing the bitmap. CreatePage creates default vectorization options
 * whenever load options exist and then runs BitmapVectorizer. Without load options it returns an
 * empty node. Initialize runs the base setup and then clears the current item of the first options
 * entry when that item's aynx check holds.
 */
using ZenviNor;

using ZenviNor.FileFormats.Bitmap;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;

internal sealed class BitmapImageHandler : CadPageRenderer
{
    private BitmapImage GetBitmapImage()
    {
        return (BitmapImage)GetSourceImage();
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        // Bounds run from the origin to (Width, Height), so a 640×480 bitmap gives a max of (640,
        // 480).
        min = new Vector3D2(0, 0);

        max = new Vector3D2(GetBitmapImage().Width, GetBitmapImage().Height);

        return true;
    }

    protected override ImageFormatKind2 GetPageOrientation()
    {
        return ImageFormatKind2.Raster;
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        VisitableNode2 result = new VisitableNode2();

        // Defaults are filled in only when load options exist, so the check below succeeds for any
        // bitmap that has load options.
        if (GetBitmapImage().LoadOptions != null)
        {
            if (GetBitmapImage().LoadOptions.VectorizationOptions == null)
            {
                GetBitmapImage().LoadOptions.VectorizationOptions = new VectorizationOptions();
            }
        }

        if (GetBitmapImage().LoadOptions != null && GetBitmapImage().LoadOptions.VectorizationOptions != null)
        {
            BitmapVectorizer vectorizer = new BitmapVectorizer(GetBitmapImage());
            // The vectorizer's node, from fhxz(1), replaces the empty node built above.
            result = vectorizer.fhxz(1);
        }

        return result;
    }

    internal override void __n51b57cacc4f362c6bf78da86(PenOptions penOptions)
    {
        DashPatternHelper.SetPenOptions(penOptions);
    }

    public override void Initialize(ImageOptionsBase options, int pageNumber)
    {
        base.Initialize(options, pageNumber);

        if (GetOptions() != null)
        {
            // The first options entry is cast to VisitableNode2, so it must be of that type.
            VisitableNode2 jObj = (VisitableNode2)GetOptions()[0];

            if (jObj.GetCurrent().aynx())
            {
                jObj.SetCurrent(null);
            }
        }
    }
}
