/*
 * Loads a Visio-family diagram into a Diagram and describes its pages for viewing, either as
 * document pages or as figure images taken from a VisioPageRenderer. A page index map, rebuilt on
 * every ViewDocument call, turns zero-based shown positions into document page indices so hidden
 * pages can be left out; page counting, page listing, GetPageIndex and CreateDiagram all read
 * through it. ViewDocument also snapshots the figure settings and replaces the renderer when they
 * change.
 */
using Aspose.Diagram;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class VisioPageLoader : DocumentLoader7<Diagram>
{
    /// <summary>
    /// Key is a zero-based position in the shown page list and value is the index in the document's
    /// Pages; it stays null until ViewDocument first runs.
    /// </summary>
    private Dictionary<int, int> pageIndexMap;
    private VisioPageRenderer renderer;
    private VisioRenderingOptions renderingOptions;
    /// <summary>
    /// Holds a value copy of the two figure settings last applied, so a change is caught even when
    /// the caller mutates the same VisioRenderingOptions object that renderingOptions points to.
    /// </summary>
    private VisioRenderingOptions appliedRenderingOptions;
    private bool disposed;

    private Dictionary<int, int> GetPageIndexMap() => this.pageIndexMap;

    private void SetPageIndexMap(Dictionary<int, int> value) => this.pageIndexMap = value;

    public VisioPageRenderer GetRenderer() => this.renderer;

    private void SetRenderer(VisioPageRenderer value) => this.renderer = value;

    public VisioRenderingOptions GetRenderingOptions() => this.renderingOptions;

    public void SetRenderingOptions(VisioRenderingOptions value) => this.renderingOptions = value;

    /// <summary>
    /// True only for a document with exactly one page that has no shapes; CalculatePageCount and
    /// CreateViewInfo treat a loaded document in this state as a single page.
    /// </summary>
    public bool IsSingleEmptyPage() => this.GetDocument().Pages.Count == 1 && this.GetDocument().Pages[0].Shapes.Count == 0;

    private Aspose.Diagram.LoadOptions CreateLoadOptions(CancellationToken cancellationToken)
    {
        // Only these thirteen file types can be loaded, and each one selects the matching Aspose
        // LoadFileFormat.
        Dictionary<GalnoRas.Viewer.FileType, LoadFileFormat> dictionary = new Dictionary<GalnoRas.Viewer.FileType, LoadFileFormat>()
        {
    {
      GalnoRas.Viewer.FileType.VSD,
      LoadFileFormat.Vsd
    },
    {
      GalnoRas.Viewer.FileType.VSDX,
      LoadFileFormat.Vsdx
    },
    {
      GalnoRas.Viewer.FileType.VSS,
      LoadFileFormat.Vss
    },
    {
      GalnoRas.Viewer.FileType.VST,
      LoadFileFormat.Vst
    },
    {
      GalnoRas.Viewer.FileType.VSX,
      LoadFileFormat.Vsx
    },
    {
      GalnoRas.Viewer.FileType.VTX,
      LoadFileFormat.Vtx
    },
    {
      GalnoRas.Viewer.FileType.VDW,
      LoadFileFormat.Vdw
    },
    {
      GalnoRas.Viewer.FileType.VDX,
      LoadFileFormat.Vdx
    },
    {
      GalnoRas.Viewer.FileType.VSSX,
      LoadFileFormat.Vssx
    },
    {
      GalnoRas.Viewer.FileType.VSTX,
      LoadFileFormat.Vstx
    },
    {
      GalnoRas.Viewer.FileType.VSTM,
      LoadFileFormat.Vstm
    },
    {
      GalnoRas.Viewer.FileType.VSDM,
      LoadFileFormat.Vsdm
    },
    {
      GalnoRas.Viewer.FileType.VSSM,
      LoadFileFormat.Vssm
    }
        };
        if (!dictionary.ContainsKey(this.FileType()))
            throw new GalnoRasViewerException(ErrorMessages.FileTypeUnsupported());
        Aspose.Diagram.LoadOptions loadOptions = new Aspose.Diagram.LoadOptions();
        loadOptions.LoadFormat = dictionary[this.FileType()];
        // A default token equals CancellationToken.None, so in that case no interrupt monitor is
        // attached and the load cannot be interrupted through the token.
        if (cancellationToken != CancellationToken.None)
        {
            loadOptions.InterruptMonitor = new CancellationInterruptMonitor(cancellationToken);
            this.GetLogger().Trace("Created interrupt monitor from cancellation token.");
        }
        return loadOptions;
    }

    /// <summary>
    /// A loaded single empty page counts as one. Otherwise, with RenderFiguresOnly off the count is
    /// the number of mapped pages (only visible ones unless hidden pages are rendered); with it on,
    /// the count is the renderer's image count.
    /// </summary>
    protected override int CalculatePageCount()
    {
        if (this.IsLoaded() && this.IsSingleEmptyPage())
            return 1;
        return !this.GetRenderingOptions().RenderFiguresOnly && !this.IsSingleEmptyPage() ? this.GetPageIndexMap().Count : this.GetRenderer().GetImageCount();
    }

    protected override void LoadDocument(
      GalnoRas.Viewer.Options.LoadOptions loadOptions,
      BaseViewOptions viewOptions,
      CancellationToken cancellationToken)
    {
        // Passes this loader, both option sets and the token to the invoker obtained from
        // ResourceLoader5, along with that class's stream; the loading work happens inside that
        // call.
        object[] arguments = new object[] { this, loadOptions, viewOptions, cancellationToken };
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetStream();
        invoker.Invoke(stream, "(S.1iR@'JA", arguments);
    }

    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        // On the first call the options are adopted and snapshotted, so the change check below
        // finds no difference and the existing renderer is kept.
        if (this.GetRenderingOptions() == null)
        {
            this.SetRenderingOptions(viewOptions.VisioRenderingOptions);
            this.appliedRenderingOptions = new VisioRenderingOptions()
            {
                FigureWidth = viewOptions.VisioRenderingOptions.FigureWidth,
                RenderFiguresOnly = viewOptions.VisioRenderingOptions.RenderFiguresOnly
            };
        }
        // Rebuilt on every call and before the change check, so switching RenderHiddenPages takes
        // effect even when the figure settings stay the same.
        this.SetPageIndexMap(this.BuildPageIndexMap(viewOptions.RenderHiddenPages));
        if (!this.HasRenderingOptionsChanged(viewOptions.VisioRenderingOptions))
            return;
        this.SetRenderingOptions(viewOptions.VisioRenderingOptions);
        this.appliedRenderingOptions = new VisioRenderingOptions()
        {
            FigureWidth = viewOptions.VisioRenderingOptions.FigureWidth,
            RenderFiguresOnly = viewOptions.VisioRenderingOptions.RenderFiguresOnly
        };
        // Assumes a renderer already exists; the old one is disposed before a new one is built
        // against the new settings.
        this.GetRenderer().Dispose();
        this.SetRenderer(new VisioPageRenderer(this.GetLogger(), this, this.GetFileName()));
    }

    /// <summary>
    /// Reports a change when RenderFiguresOnly differs; when it matches, only a different
    /// FigureWidth counts as a change.
    /// </summary>
    private bool HasRenderingOptionsChanged(VisioRenderingOptions visioRenderingOptions) => this.appliedRenderingOptions.RenderFiguresOnly == visioRenderingOptions.RenderFiguresOnly ? this.appliedRenderingOptions.FigureWidth != visioRenderingOptions.FigureWidth : true;

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        CancellationHelper.ThrowIfCancellationRequested(cancellationToken, this.GetLogger());
        if (this.IsLoaded())
        {
            if (this.IsSingleEmptyPage())
            {
                List<GalnoRas.Viewer.Results.Page> pages = this.CreatePages(1, cancellationToken);
                return new ViewInfo(this.FileType(), pages);
            }
        }
        // Without renderable figure content the result lists document pages; with it, one page per
        // figure image.
        if (!this.GetRenderer().HasRenderableContent())
        {
            List<GalnoRas.Viewer.Results.Page> pages = this.CreatePages(this.PageCount(), cancellationToken);
            return new ViewInfo(this.FileType(), pages);
        }
        List<GalnoRas.Viewer.Results.Page> pages1 = this.CreateFigurePages(cancellationToken);
        return new ViewInfo(this.FileType(), pages1);
    }

    private List<GalnoRas.Viewer.Results.Page> CreateFigurePages(CancellationToken cancellationToken)
    {
        List<GalnoRas.Viewer.Results.Page> pageList = new List<GalnoRas.Viewer.Results.Page>();
        List<PageBitmap> figureList = this.GetRenderer().GetImages(cancellationToken);
        for (int index = 0; index < figureList.Count; ++index)
        {
            CancellationHelper.ThrowIfCancellationRequested(cancellationToken, this.GetLogger());
            PageBitmap figure = figureList[index];
            int number = index + 1;
            // Figure pages are always marked visible and take their size from the image's frame;
            // for example, the third image becomes "Figures page 3".
            string name = string.Format("Figures page {0}", (object)number);
            int width = figure.GetCanvas().GetFrameSize().GetWidth();
            int height = figure.GetCanvas().GetFrameSize().GetHeight();
            pageList.Add(new GalnoRas.Viewer.Results.Page(number, name, true, width, height));
        }
        return pageList;
    }

    /// <summary>
    /// Builds pageCount entries numbered from one, each carrying the document page's name, its size
    /// from the renderer and its visibility flag.
    /// </summary>
    private List<GalnoRas.Viewer.Results.Page> CreatePages(int pageCount, CancellationToken cancellationToken)
    {
        List<GalnoRas.Viewer.Results.Page> pageList = new List<GalnoRas.Viewer.Results.Page>();
        for (int index1 = 0; index1 < pageCount; ++index1)
        {
            CancellationHelper.ThrowIfCancellationRequested(cancellationToken, this.GetLogger());
            int number = index1 + 1;
            // Walks document pages through the page map, so hidden pages are listed only when they
            // are shown, flagged through IsPageVisible.
            int pageIndex = this.GetPageIndexMap() != null && this.GetPageIndexMap().ContainsKey(index1) ? this.GetPageIndexMap()[index1] : index1;
            Aspose.Diagram.Page page1 = this.GetDocument().Pages[pageIndex];
            Pair7<int> pageSize = this.GetRenderer().GetPageSize(pageIndex);
            string name = page1.Name;
            int width = pageSize.First();
            int height = pageSize.Second();
            bool selected = this.IsPageVisible(page1);
            pageList.Add(new GalnoRas.Viewer.Results.Page(number, name, selected, width, height));
        }
        return pageList;
    }

    public int GetPageIndex(int pageNumber)
    {
        // Page numbers are one-based: page 2 looks up key 1, which maps to document index 2 when
        // the second document page is hidden. A page number of zero, or one past the last mapped
        // position, throws.
        int key = pageNumber - 1;
        if (!this.GetPageIndexMap().ContainsKey(key))
            throw new InvalidOperationException(string.Format("Page {0} does not exist.", (object)pageNumber));
        return this.GetPageIndexMap()[key];
    }

    private Dictionary<int, int> BuildPageIndexMap(bool showHidden)
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        if (showHidden)
        {
            for (int index = 0; index < this.GetDocument().Pages.Count; ++index)
                dictionary.Add(index, index);
        }
        else
        {
            // num counts only visible pages, so positions stay dense: pages [visible, hidden,
            // visible] give {0→0, 1→2}.
            int num = 0;
            for (int index = 0; index < this.GetDocument().Pages.Count; ++index)
            {
                if (this.IsPageVisible(this.GetDocument().Pages[index]))
                    dictionary.Add(num++, index);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Any visibility value other than Hidden counts as visible.
    /// </summary>
    private bool IsPageVisible(Aspose.Diagram.Page page) => page.PageSheet.PageProps.UIVisibility.Value != UIVisibilityValue.Hidden;

    public Diagram CreateDiagram(int[] pageNumbers)
    {
        // Starts from a new diagram obtained from DiagramFactory, then clears its pages so that
        // only the requested ones remain.
        Diagram document = DiagramFactory.LoadDiagram(LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        document.Pages.Clear();
        foreach (int pageNumber in pageNumbers)
        {
            // Pages are added in the order given; an unknown number throws from GetPageIndex after
            // any earlier pages have already been added.
            int index = this.GetPageIndex(pageNumber);
            document.Pages.Add(this.GetDocument().Pages[index]);
        }
        return document;
    }

    protected override void DisposeResources(bool disposing)
    {
        // The flag stops a second call from disposing the renderer again, while the base class is
        // still called every time.
        if (!this.disposed)
        {
            if (disposing && this.renderer != null)
                this.renderer.Dispose();
            this.disposed = true;
        }
        base.DisposeResources(disposing);
    }
}
