/*
 * Base for raster region exporters. It makes a resource-resolved call passing the instance on
 * construction, and another on managed release. Its static helper gives settings of eight bits per
 * pixel or fewer a monochrome palette when none is set.
 */
#pragma warning disable
using SelneNo;

internal abstract class RawDataExporterBase : RasterImageRegion
{
    protected RawDataExporterBase(SelneNo.RasterImage image, SelneNo.Rectangle bounds) : base(image, bounds)
    {
        // Runs from the constructor, so it executes after the base RasterImageRegion constructor
        // and before any derived constructor body.
        this.Initialize();
    }

    protected static void EnsureMonochromePalette(SelneNo.RawDataSettings settings)
    {
        SelneNo.RawDataSettings rawDataSetting = settings;
        int num;
        if (rawDataSetting != null)
        {
            RawDataSettings rawDataSetting1 = settings;
            num = rawDataSetting1.PixelDataFormat.BitsPerPixel;
        }
        else
        {
            // Null settings count as 32 bits per pixel, so the palette branch, which dereferences
            // settings, is skipped.
            num = 32;
        }

        if (num <= 8)
        {
            RawDataSettings rawDataSetting2 = settings;
            // An existing palette is kept and only a missing one is filled in; e.g. a 1-bit format
            // without a palette gets the monochrome one.
            if (rawDataSetting2.ColorPalette == null)
            {
                settings.ColorPalette = ColorPaletteHelper.CreateMonochrome();
            }
        }
    }

    protected override void ReleaseManagedResources()
    {
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), StringDecoder.DecodeString(312836443), new object[] { this });
    }

    private void Initialize()
    {
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), StringDecoder.DecodeString(312836084), new object[] { this });
    }
}
