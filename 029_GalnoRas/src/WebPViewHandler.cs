/*
 * Presents a WebP image as a one-page document. The page count is fixed at 1, loading is handed to
 * ResourceHost, and the view info holds a single page numbered 1 with the image's width and
 * height.
 */
using SelneNo.FileFormats.Webp;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
internal sealed class WebPViewHandler:DocumentViewerBase<WebPImage>
{public WebPViewHandler(ILogger a):base(a)
                {
                    return;
                }
                protected override int CountPages()
                {
                    return 1;
                }
                public PageOrientation GetOrientation()
                {
                    // Orientation follows the sides: 400 by 300 gives Landscape, 300 by 400 gives
                    // Portrait, and equal sides give Square.
                    if (Payload().Width < Payload().Height)
                    {
                        return PageOrientation.Portrait;
                    }
                    if (Payload().Width > Payload().Height)
                    {
                        return PageOrientation.Landscape;
                    }
                    return PageOrientation.Square;
                }
                protected override void LoadDocument(LoadOptions a, BaseViewOptions x, CancellationToken y)
                {
                    ResourceHost.GetHost().InvokeMethod(ResourceHost.GetResourceStream(), StringTable.Lookup(537479966), this, a, x, y);
                }
                protected override ViewInfo CreateViewInfo(CancellationToken a)
                {
                    // Cancellation is checked and logged before the image is read, so a cancelled
                    // request builds no page list.
                    CancellationTokenExtensions.TraceAndThrowIfCancelled(a, Logger());
                    List<Page> x = new List<Page>();
                    x.Add(new Page(1, true, Payload().Width, Payload().Height));
                    return new ViewInfo(PageCount(), x);
                }
            }
