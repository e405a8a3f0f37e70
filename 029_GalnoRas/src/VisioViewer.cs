/*
 * Opens Visio diagrams through Aspose.Diagram and presents them as numbered viewer pages. Load
 * keeps a map from zero-based viewer index to diagram page index, skipping hidden pages unless
 * RenderHiddenPages is set, and replaces the page renderer when the figure options differ from
 * those seen on the first Load. CountPages and CreateViewInfo choose among three cases: a
 * password-protected file with one empty page, full pages, and figure-only output from the
 * renderer. MapPageNumber turns a one-based page number into a diagram index for CreateSubset.
 */
using Aspose.Diagram;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.Threading;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using Page = GalnoRas.Viewer.Results.Page;

internal sealed class VisioViewer : DocumentViewerBase<Diagram>
{
  private Dictionary<int, int> pageIndexMap;
  private DiagramImageRenderer pageRenderer;
  private VisioRenderingOptions renderingOptions;
  private VisioRenderingOptions initialRenderingOptions;
  private bool disposed;

  public VisioViewer(ILogger logger)
    : base(logger)
  {
  }

  private Dictionary<int, int> GetPageIndexMap() => this.pageIndexMap;

  private void SetPageIndexMap(Dictionary<int, int> map) => this.pageIndexMap = map;

  public DiagramImageRenderer PageRenderer() => this.pageRenderer;

  private void SetPageRenderer(DiagramImageRenderer renderer) => this.pageRenderer = renderer;

  public VisioRenderingOptions RenderingOptions() => this.renderingOptions;

  public void SetRenderingOptions(VisioRenderingOptions options) => this.renderingOptions = options;

  /// <summary>
  /// True only for a diagram of exactly one page with no shapes, the case that drives the special
  /// branches in CountPages and CreateViewInfo.
  /// </summary>
  public bool IsSinglePageEmpty()
  {
    return this.Payload().Pages.Count == 1 && this.Payload().Pages[0].Shapes.Count == 0;
  }

  private Aspose.Diagram.LoadOptions CreateLoadOptions(CancellationToken cancellationToken)
  {
    Dictionary<FileType, LoadFileFormat> dictionary = new Dictionary<FileType, LoadFileFormat>();
    dictionary.Add(FileType.VSD, LoadFileFormat.Vsd);
    dictionary.Add(FileType.VSDX, LoadFileFormat.Vsdx);
    dictionary.Add(FileType.VSS, LoadFileFormat.Vss);
    dictionary.Add(FileType.VST, LoadFileFormat.Vst);
    dictionary.Add(FileType.VSX, LoadFileFormat.Vsx);
    dictionary.Add(FileType.VTX, LoadFileFormat.Vtx);
    dictionary.Add(FileType.VDW, LoadFileFormat.Vdw);
    dictionary.Add(FileType.VDX, LoadFileFormat.Vdx);
    dictionary.Add(FileType.VSSX, LoadFileFormat.Vssx);
    dictionary.Add(FileType.VSTX, LoadFileFormat.Vstx);
    dictionary.Add(FileType.VSTM, LoadFileFormat.Vstm);
    dictionary.Add(FileType.VSDM, LoadFileFormat.Vsdm);
    dictionary.Add(FileType.VSSM, LoadFileFormat.Vssm);
    // A type outside these thirteen formats throws before any load options are built.
    if (!dictionary.ContainsKey(this.GetFileType()))
      throw new GalnoRasViewerException(ErrorMessages.GetWarning());
    Aspose.Diagram.LoadOptions loadOptions = new Aspose.Diagram.LoadOptions();
    loadOptions.LoadFormat = dictionary[this.GetFileType()];
    // The interrupt monitor is attached only for a real token, so loading with
    // CancellationToken.None runs without cancellation checks.
    if (cancellationToken != CancellationToken.None)
    {
      loadOptions.InterruptMonitor = (AbstractInterruptMonitor) new CancellationInterruptMonitor(cancellationToken);
      this.Logger().Trace(StringTable.Lookup(678677607));
    }
    return loadOptions;
  }

  protected override int CountPages()
  {
    if (this.IsPasswordRequired() && this.IsSinglePageEmpty())
      return 1;
    // Figure-only rendering or a single empty page takes the count from the renderer; otherwise
    // the count is the number of mapped pages, so hidden pages are excluded unless they were
    // requested.
    return !this.RenderingOptions().RenderFiguresOnly && !this.IsSinglePageEmpty() ? this.GetPageIndexMap().Count : this.PageRenderer().GetPageCount();
  }

  protected override void LoadDocument(
    LoadOptions loadOptions,
    BaseViewOptions viewOptions,
    CancellationToken cancellationToken)
  {
    ResourceHost.GetHost().elx(ResourceHost.GetResourceStream(), "", new object[] { (object) this, (object) loadOptions, (object) viewOptions, (object) cancellationToken });
  }

  public override void Load(BaseViewOptions viewOptions)
  {
    // The first Load stores the options plus a copy of FigureWidth and RenderFiguresOnly. Later
    // calls compare against this copy, not against the last applied options, so every Load with
    // differing values builds a new renderer.
    if (this.RenderingOptions() == null)
    {
      this.SetRenderingOptions(viewOptions.VisioRenderingOptions);
      this.initialRenderingOptions = new VisioRenderingOptions()
      {
        FigureWidth = viewOptions.VisioRenderingOptions.FigureWidth,
        RenderFiguresOnly = viewOptions.VisioRenderingOptions.RenderFiguresOnly
      };
    }
    // The map is rebuilt on every call, so a change in RenderHiddenPages takes effect without
    // replacing the renderer.
    this.SetPageIndexMap(this.BuildPageIndexMap(viewOptions.RenderHiddenPages));
    if (!this.RenderingOptionsChanged(viewOptions.VisioRenderingOptions))
      return;
    this.SetRenderingOptions(viewOptions.VisioRenderingOptions);
    // The old renderer is disposed before its replacement is created for this viewer.
    this.PageRenderer().Dispose();
    this.SetPageRenderer(new DiagramImageRenderer(this.Logger(), this, this.DocumentName()));
  }

  private bool RenderingOptionsChanged(VisioRenderingOptions options)
  {
    return this.initialRenderingOptions.RenderFiguresOnly != options.RenderFiguresOnly || (double) this.initialRenderingOptions.FigureWidth != (double) options.FigureWidth;
  }

  protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
  {
    CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());
    // A password-protected single empty page is listed as one page, without asking the renderer
    // about figures.
    if (this.IsPasswordRequired() && this.IsSinglePageEmpty())
    {
      List<Page> pageList = this.CreatePages(1, cancellationToken);
      return new ViewInfo(this.GetFileType(), (IEnumerable<Page>) pageList);
    }
    if (!this.PageRenderer().ShouldRenderFiguresOnly())
    {
      List<Page> pageList = this.CreatePages(this.PageCount(), cancellationToken);
      return new ViewInfo(this.GetFileType(), (IEnumerable<Page>) pageList);
    }
    List<Page> pageList1 = this.CreateFigurePages(cancellationToken);
    return new ViewInfo(this.GetFileType(), (IEnumerable<Page>) pageList1);
  }

  private List<Page> CreateFigurePages(CancellationToken cancellationToken)
  {
    List<Page> pageList = new List<Page>();
    // Each rendered buffer becomes one visible page, numbered from 1, named by formatting that
    // number and sized from the buffer's mpf() dimensions.
    List<PageBuffer> bufferList = this.PageRenderer().GetRenderedPages(cancellationToken);
    for (int index = 0; index < bufferList.Count; ++index)
    {
      CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());
      PageBuffer pageBuffer = bufferList[index];
      int num = checked (index + 1);
      string str = string.Format(StringTable.Lookup(678675340), (object) num);
      Dimensions2 size = pageBuffer.GetBuffer().mpf();
      int width = size.Width();
      size = pageBuffer.GetBuffer().mpf();
      int height = size.Height();
      pageList.Add(new Page(num, str, true, width, height));
    }
    return pageList;
  }

  private List<Page> CreatePages(int count, CancellationToken cancellationToken)
  {
    List<Page> pageList = new List<Page>();
    for (int index = 0; index < count; ++index)
    {
      CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());
      int num = checked (index + 1);
      // Pages are read by position from 0 to count-1 in Payload().Pages; the size comes from the
      // renderer for the same index and visibility comes from the page's UIVisibility.
      Aspose.Diagram.Page page = this.Payload().Pages[index];
      Pair<int> pageSize = this.PageRenderer().GetPageSize(index);
      string name = page.Name;
      int width = pageSize.First();
      int height = pageSize.Second();
      int visibleInViewer = this.IsPageVisible(page) ? 1 : 0;
      pageList.Add(new Page(num, name, visibleInViewer != 0, width, height));
    }
    return pageList;
  }

  public int MapPageNumber(int pageNumber)
  {
    // With pages visible, hidden, visible and hidden pages skipped, the map is {0:0, 1:2}: page
    // number 2 looks up key 1 and returns diagram index 2, while page number 3 throws
    // InvalidOperationException.
    int key = checked (pageNumber - 1);
    if (!this.GetPageIndexMap().ContainsKey(key))
      throw new InvalidOperationException(string.Format(StringTable.Lookup(678675349), (object) pageNumber));
    return this.GetPageIndexMap()[key];
  }

  private Dictionary<int, int> BuildPageIndexMap(bool renderHiddenPages)
  {
    Dictionary<int, int> indexToIndexMap = new Dictionary<int, int>();
    if (renderHiddenPages)
    {
      for (int key = 0; key < this.Payload().Pages.Count; ++key)
        indexToIndexMap.Add(key, key);
    }
    else
    {
      int num = 0;
      for (int key = 0; key < this.Payload().Pages.Count; ++key)
      {
        // Visible pages get consecutive viewer indexes, and each keeps its diagram index as the
        // value.
        if (this.IsPageVisible(this.Payload().Pages[key]))
          indexToIndexMap.Add(num++, key);
      }
    }
    return indexToIndexMap;
  }

  private bool IsPageVisible(Aspose.Diagram.Page page)
  {
    return page.PageSheet.PageProps.UIVisibility.Value != UIVisibilityValue.Hidden;
  }

  public Diagram CreateSubset(int[] pageNumbers)
  {
    // Starts from a separately loaded diagram, clears its pages and adds the mapped source pages
    // in the order given; a repeated number adds its page again, and an unmapped number throws.
    Diagram diagram = DiagramLoader.LoadDiagram(ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
    diagram.Pages.Clear();
    foreach (int num in pageNumbers)
    {
      int index = this.MapPageNumber(num);
      diagram.Pages.Add(this.Payload().Pages[index]);
    }
    return diagram;
  }

  protected override void ReleaseManaged(bool disposing)
  {
    // The disposed flag prevents a second dispose of the renderer, but the base release runs on
    // every call.
    if (!this.disposed)
    {
      if (disposing && this.PageRenderer() != null)
        this.PageRenderer().Dispose();
      this.disposed = true;
    }
    base.ReleaseManaged(disposing);
  }
}
