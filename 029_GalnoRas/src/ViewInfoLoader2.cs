/*
 * ViewInfoLoader2 is a one-page viewer over a BitmapEncoder payload. LoadDocument fills the
 * payload from the source stream, or from a 300 by 300 encoder under the condition it checks. The
 * page list and the orientation both read the payload's mpf() size, so they must be called after
 * loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class ViewInfoLoader2 : DocumentViewerBase<BitmapEncoder>
{
    public ViewInfoLoader2(ILogger iLogger) : base(iLogger)
    {
    }

    public Stream OpenStream()
    {
        return SourceStream();
    }

    /// <summary>
    /// Compares width and height: for example, 800 by 600 is Landscape, 600 by 800 is Portrait, and
    /// equal sides give Square.
    /// </summary>
    public PageOrientation GetOrientation()
    {
        if (Payload().mpf().Width() < Payload().mpf().Height())
        {
            return PageOrientation.Portrait;
        }

        if (Payload().mpf().Width() > Payload().mpf().Height())
        {
            return PageOrientation.Landscape;
        }

        return PageOrientation.Square;
    }

    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions fileOptions, BaseViewOptions viewOptions,
        CancellationToken cancellationToken)
    {
        try
        {
            // When this condition holds, the payload is made by mpi from 300 by 300 dimensions and
            // the stream is never opened.
            if (LicenseCheck.ecm.ecq() && (((150 << 18 | 14) ^ 5) & ArgumentHelper.GetLength(typeof(GalnoRas.Viewer.Metered).FullName)) << 2 != 4194340)
            {
                Payload(BitmapEncoder.mpi(new Dimensions2(300, 300)));
                return;
            }

            LoadFromStream(OpenStream());
        }
        catch (Exception)
        {
            // Every failure, whatever its type, becomes a GalnoRasViewerException with one fixed
            // message, and the original exception is not attached.
            throw new
                GalnoRasViewerException(StringTable.Lookup(678659685));
        }
    }

    protected override int CountPages()
    {
        // Always 1, which matches the single page that BuildPages adds.
        return 1;
    }

    private void LoadFromStream(Stream stream)
    {
        Payload(BitmapEncoder.mph(stream));
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        var pages = BuildPages();
        return new ViewInfo(PageCount(), pages);
    }

    private List<Page> BuildPages()
    {
        var pages = new List<Page>();
        var size = Payload().mpf();
        var width = size.Width();
        size = Payload().mpf();
        var height = size.Height();
        // The page is numbered 1, passes true, and uses the payload's width and height.
        pages.Add(new Page(1, true, width, height));
        return pages;
    }
}
