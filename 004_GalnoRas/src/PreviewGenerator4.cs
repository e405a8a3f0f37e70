/*
 * Drives page-preview generation. Subclasses supply the page count and render one page into a
 * stream, while this base class picks the pages and gets a stream for each one from
 * PreviewOptions.CreatePageStream. After rendering, it draws an evaluation notice on the image
 * when RemoteDataLoader.IsEnabled() is false. It then hands the stream to ReleasePageStream or
 * closes it. ResizeStream is a helper that subclasses can call to scale a rendered image to the
 * configured width and height.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Options;
using SelneNo;
using SelneNo.Brushes;

/// <summary>
/// Base class for requesters of the document page previews.
/// </summary>
abstract class PreviewGenerator4
{
    PreviewOptions previewOptions;

    protected abstract int GetPageCount();
    protected abstract void WritePageTo(int pageNumber, Stream pageStream);

    protected PreviewGenerator4(PreviewOptions options)
    {
        SetPreviewOptions(options);
    }

    protected PreviewOptions GetPreviewOptions()
    {
        return previewOptions;
    }

    private void SetPreviewOptions(PreviewOptions options)
    {
        this.previewOptions = options;
    }

    internal bool HasDimensions()
    {
        // Both dimensions must be positive. A 0 in either one turns resizing off.
        return GetPreviewOptions().Width > 0 && GetPreviewOptions().Height > 0;
    }

    internal bool HasResolution()
    {
        return GetPreviewOptions().Resolution > 0;
    }

    /// <summary>
    /// Generates previews of document pages.
    /// </summary>
    public virtual void GeneratePages()
    {
        // With an explicit list, numbers above the page count are skipped silently. Duplicates are
        // written again, and GetPageCount is called once per entry.
        if (GetPreviewOptions().PageNumbers != null)
        {
            foreach (var pageNumber in GetPreviewOptions().PageNumbers)
            {
                if (pageNumber <= GetPageCount())
                {
                    WritePage(pageNumber);
                }
            }
        }
        else
        {
            // Without a list, pages 1 through the count are written in order.
            for (var pageNumber = 1; pageNumber <= GetPageCount(); pageNumber++)
            {
                WritePage(pageNumber);
            }
        }
    }

    /// <summary>
    /// The stream comes from the caller's factory. With ReleasePageStream set, the caller owns the
    /// stream and gets it back, also on failure. Otherwise it is closed here, even on failure.
    /// </summary>
    private void WritePage(int pageNumber)
    {
        Stream pageStream = null;
        try
        {
            var createPageStream = GetPreviewOptions().CreatePageStream(pageNumber);
            // The field is set only after the factory returns, so a factory that throws leaves it
            // null and the finally block does nothing.
            pageStream = createPageStream;
            WritePageTo(pageNumber, pageStream);
            // The notice is drawn after the subclass has written the page, so it lands on the
            // finished image.
            SetWatermarkInPreview(pageStream);
        }
        finally
        {
            if (GetPreviewOptions().ReleasePageStream != null && pageStream != null)
            {
                GetPreviewOptions().ReleasePageStream(pageNumber, pageStream);
            }
            else if (pageStream != null)
            {
                pageStream.Close();
            }
        }
    }

    protected void ResizeStream(Stream pageStream)
    {
        if (HasDimensions())
        {
            // The stream is rewound because writing the page left its position at the end.
            pageStream.Seek(0, SeekOrigin.Begin);
            using (var loader = new ImageLoader2(pageStream))
            {
                var image = loader.GetAsposeImage();
                image.Resize(GetPreviewOptions().Width, GetPreviewOptions().Height);
                image.Save();
            }
        }
    }

    private void SetWatermarkInPreview(Stream pageStream)
    {
        const int defaultTextOpacity = 0;
        // The notice is skipped when RemoteDataLoader reports that it is enabled.
        if (pageStream != null && !RemoteDataLoader.IsEnabled())
        {
            var date = System.DateTime.Now;
            pageStream.Seek(0, SeekOrigin.Begin);
            using (var loader = new ImageLoader2(pageStream))
            {
                var image = loader.GetAsposeImage();
                var graphics = new Graphics(image);
                // The notice text spans two lines and includes the current year.
                var expireDate = string.Format("Created with evaluation version of GalnoRas.Metadata.{0}Copyright (C) 2011-{1} GalnoRas. All Rights Reserved.", Environment.NewLine, date.Year);
                // FontScaler takes the text and the image size and supplies the font family, the
                // size and the centre point used below.
                var fontScaler = new FontScaler(expireDate, graphics.Image.Size.Width, graphics.Image.Size.Height);
                var font = new Font(fontScaler.FontFamily(), fontScaler.Scale());
                var brush = new SolidBrush { Color = Color.Red, Opacity = defaultTextOpacity };
                var stringFormatter = new StringFormat
                {
                    Alignment = SelneNo.StringAlignment.Center
                };

                var transform = new Matrix();
                // Moving the origin to the scaler's centre lets DrawString at 0,0 with centre
                // alignment centre the text horizontally on that point.
                transform.Translate(fontScaler.CenterX(), fontScaler.CenterY());
                graphics.Transform = transform;
                graphics.DrawString(expireDate, font, brush, 0, 0, stringFormatter);

                image.Save();
            }
        }
    }
}
