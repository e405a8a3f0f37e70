/*
 * Wraps a CAD image as one side of a comparison. Changes exports the image to PDF, renders every
 * PDF page to a bitmap at a fixed 2560 by 1600 size, and copies the pixels into raster pages.
 * Compare rasterizes both sides this way, compares the page lists and wraps the result together
 * with both sources. The file size kept from construction feeds usage metering, and the loaded
 * image is released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DraneZo.Devices;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class EldeTixSource : ICompareSession, IChangeTypeHolder2, IDisposable
{
    private readonly ZenviNor.Image _image;
    private readonly double _fileSize;
    private ChangeType _changeType;

    public EldeTixSource(string cadFile)
    {
        try
        {
            // The file is opened only to read its length; the image is then loaded separately from
            // the path, and any failure is logged and rethrown.
            Stream s = new FileStream(cadFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _fileSize = s.Length;
            s.Close();
            s.Dispose();
            _image = ZenviNor.Image.Load(cadFile);
        }
        catch (Exception e)
        {
            LoggerHub.LogError(e.Message, e);
            throw;
        }
    }

    public EldeTixSource(Stream cadStream)
    {
        // The stream must support Length, which is kept as the size later reported by Progress.
        _fileSize = cadStream.Length;
        _image = ZenviNor.Image.Load(cadStream);
    }

    internal EldeTixSource(ZenviNor.Image img, double size)
    {
        _fileSize = size;
        _image = img;
    }

    public string Name()
    {
        return "Image";
    }

    public ChangeType GetChangeType()
    {
        return _changeType;
    }

    public void SetChangeType(ChangeType changeType)
    {
        _changeType = changeType;
    }

    public void Dispose()
    {
        _image.Dispose();
    }

    /// <summary>
    /// Returns the size in bytes recorded at construction, not a fraction of work done.
    /// </summary>
    public double Progress()
    {
        return _fileSize;
    }

    public object GetImage()
    {
        return _image;
    }

    public List<IDocumentRenderer> Changes()
    {
        int width = 2560;
        int height = 1600;
        //convert to pdf and Bitmap
        var options = new ZenviNor.ImageOptions.PdfOptions();
        var cadRasterizationOptions = new ZenviNor.ImageOptions.CadRasterizationOptions();
        options.VectorRasterizationOptions = cadRasterizationOptions;
        // A zero image dimension falls back to the default page size; the bitmaps below are still
        // rendered at 2560 by 1600 whatever the page size.
        cadRasterizationOptions.PageWidth = (this._image.Width == 0 ? width : this._image.Width);
        cadRasterizationOptions.PageHeight = (this._image.Height == 0 ? height : this._image.Height);
        MemoryStream memoryStream = new MemoryStream();
        _image.Save(memoryStream, options);
        var doc = new DraneZo.Document(memoryStream);
        EqualityProbe.CheckEquality(doc, true);

        //generate image from pdfDevice
        var device = new BmpDevice(width, height);
        var bitmaps = new List<System.Drawing.Bitmap>();

        // The page collection is read with i + 1, so it is indexed from 1 up to Count.
        for (int i = 0; i < doc.Pages.Count; i++)
        {
            memoryStream = new MemoryStream();
            device.Process(doc.Pages[i + 1], memoryStream);
            bitmaps.Add(new Bitmap(memoryStream));
        }

        //convert bitmap to raster pages
        var resImages = new List<IDocumentRenderer>();
        for (int p = 0; p < bitmaps.Count; p++)
        {
            // Pixels are stored row by row: pixel (x, y) lands at width * y + x, so (3, 2) goes to
            // index 2560 * 2 + 3 = 5123.
            var colors = new SelneNo.Color[width * height];

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    var c = bitmaps[p].GetPixel(x, y);
                    colors[width * y + x] = SelneNo.Color.FromArgb(c.A, c.R, c.G, c.B);
                }
            }

            resImages.Add(new RasterPage(colors, width, height));
            // Each bitmap is disposed as soon as its pixels have been copied.
            bitmaps[p].Dispose();
        }

        return resImages;
    }

    public IComparisonResult Compare(ICompareSession s, SaveOptions saveOptions, CompareOptions compareOption)
    {
        // Only another session of this type can be compared; anything else falls through to the
        // localized exception below.
        if (s is EldeTixSource cad)
        {
            if (GalnoRas.Comparison.License.IsLicenseExpired)
            {
                // Metering records the combined size of both files in megabytes, so files of 3 MB
                // and 1 MB record 4.
                GalnoRas.Comparison.Metered.RecordConsumptionQuantity((this._fileSize + cad.Progress()) / 1024 / 1024);
                GalnoRas.Comparison.Metered.RecordSingleUse();
                RuntimeBridge.GetInstance().Refresh();
            }

            //get all pages of CAD file
            var pages1 = Changes().ToArray();
            var pages2 = cad.Changes().ToArray();

            LoggerHub.LogTrace("Start comparing EldeTix.");
            List<IDocumentRenderer> res = PageComparer3.CompareComponents(pages1, pages2, compareOption, true);

            LoggerHub.LogTrace("End comparing EldeTix.");
            return new ComparisonResultWriter(res, compareOption, this, cad);
        }

        var culture = Thread.CurrentThread.CurrentCulture;
        // An unsupported current culture is replaced by en-US so the error message can still be
        // localized.
        if (!GalnoRas.Comparison.Localization.SupportedLocales.IsLocaleSupported(culture))
        {
            LoggerHub.LogWarning("current culture is not supported, set default culture");
            culture = new CultureInfo("en-US");
        }
        var ins = new Localizer();
        throw new ArgumentException(ins.GetExceptionMessage("INCORRECT.DATA", culture));
    }

    public FileType FileType2()
    {
        return FileType.CAD;
    }
}
