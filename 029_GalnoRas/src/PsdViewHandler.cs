/*
 * Presents a PSD image loaded through Aspose.PSD as a single-page document. The one page is sized
 * to the image, and the orientation comes from its width and height. Loading is delegated through
 * ResourceHost. Load keeps the default font name across calls and pushes it into the static
 * Aspose.PSD font setting on the first call, and later only when the name changes. SaveImage
 * applies the same stored name as the replacement font on each save.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
internal sealed class PsdViewHandler:DocumentViewerBase<Aspose.PSD.Image>
{public PsdViewHandler(ILogger a):base(a)
                    {
                        return;
                    }
                    string defaultFontName;

                    bool isFirstLoad = true;

                    /// <summary>
                    /// Compares width with height: 600 by 800 is Portrait, 800 by 600 is Landscape,
                    /// and equal sides give Square.
                    /// </summary>
                    public PageOrientation GetOrientation()
                    {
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
                    
                    protected override int CountPages()
                    {
                        return 1;
                    }
                    
                    protected override void LoadDocument(LoadOptions a, BaseViewOptions x, CancellationToken y)
                    {
                        // No loading happens here. The call passes this handler and the three
                        // arguments on to a method named by a table string.
                        ResourceHost.GetHost().InvokeMethod(ResourceHost.GetResourceStream(), StringTable.Lookup(537479966), this, a, x, y);
                    }
                    
                    public void SaveImage(Stream a, Aspose.PSD.ImageOptionsBase x)
                    {
                        if (!string.IsNullOrEmpty(defaultFontName))
                        {
                            // This is set on the per-save options only when a name is stored, so
                            // an empty name leaves the options' own replacement font unchanged.
                            x.DefaultReplacementFont = defaultFontName;
                        }
                        Payload().Save(a, x);
                    }
                    
                    public override void Load(BaseViewOptions a)
                    {
                        // The first call stores and applies the name unconditionally. Later calls
                        // do so only when HasFontChanged sees a different name.
                        if (isFirstLoad)
                        {
                            StoreFontName(a);
                            ApplyDefaultFont(a);
                            isFirstLoad = false;
                            return;
                        }

                        if (HasFontChanged(a))
                        {
                            StoreFontName(a);
                            ApplyDefaultFont(a);
                        }
                    }
                    
                    void StoreFontName(BaseViewOptions a)
                    {
                        defaultFontName = a.DefaultFontName;
                    }
                    
                    void ApplyDefaultFont(BaseViewOptions a)
                    {
                        if (!string.IsNullOrEmpty(a.DefaultFontName))
                        {
                            // This is a static library setting shared across the process, not per
                            // handler. An empty name is stored but never applied, which leaves the
                            // previous global value in place.
                            Aspose.PSD.FontSettings.DefaultFontName = a.DefaultFontName;
                        }
                    }
                    
                    bool HasFontChanged(BaseViewOptions a)
                    {
                        // This is a plain string comparison, so null and an empty string count as
                        // different names.
                        if (defaultFontName != a.DefaultFontName)
                            return true;

                        return false;
                    }
                    
                    protected override ViewInfo CreateViewInfo(CancellationToken a)
                    {
                        CancellationTokenExtensions.TraceAndThrowIfCancelled(a, Logger());
                        System.Collections.Generic.List<Page> x = new System.Collections.Generic.List<Page>(1);
                        x.Add(new Page(1, true, Payload().Width, Payload().Height));
                        return new ViewInfo(PageCount(), x);
                    }
                }
