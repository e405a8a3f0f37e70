/*
 * Loads an animated PNG for the viewer and reports its page count and page sizes by reading the
 * Pages array of the loaded image as a RasterCachedMultipageImage. Loading rejects any image whose
 * detected format is not APNG.
 */
using SelneNo;
using SelneNo.FileFormats.Apng;
using GalnoRas.Viewer.Options;

internal sealed class ApngPageLoader : ImageLoader5<ApngImage>
{
    /// <summary>
    /// Returns 1 when __ndf3e9553a76871d0291c80f2 is true; otherwise a null Pages array counts as 0
    /// pages.
    /// </summary>
    protected override int __na2a5b52421fcb46f0bbadd58()
    {
        if (this.__ndf3e9553a76871d0291c80f2())
            return 1;

        if (((RasterCachedMultipageImage)this.bjxc()).Pages == null)
            return 0;

        return ((RasterCachedMultipageImage)this.bjxc()).Pages.Length;
    }

    protected override ApngImage LoadApngImage(BaseViewOptions viewOptions)
    {
        Image image = ImageLoader.LoadImage(this.bjwp(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        if (image.FileFormat != SelneNo.FileFormat.Apng)
        {
            string actualFormat = image.FileFormat.ToString("G").ToUpper();
            // The image is disposed before throwing, because the caller never receives it.
            image.Dispose();
            throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(
                string.Format("Failed to load animated PNG. Actual file format is: {0}. Please change file extension and try one more time.",
                    actualFormat));
        }
        return image as ApngImage;
    }

    protected override IntPair3 GetPageSize(int pageNumber)
    {
        // pageNumber is 1-based, so page 1 reads Pages[0].
        Image page = ((RasterCachedMultipageImage)this.bjxc()).Pages[pageNumber - 1];
        return new IntPair3(page.Width, page.Height);
    }
}
