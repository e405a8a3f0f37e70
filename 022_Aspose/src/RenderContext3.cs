/// <summary>
/// Bundles the state for one render pass: the document, the export options, a RenderStateTracker
/// built with this context, and a PathValidator. The Get methods hand these out or forward to the
/// document's own accessors, and NextId supplies running ids.
/// </summary>
internal sealed class RenderContext3
{
  private int idCounter;

  private readonly IRenderDocument document;

  private readonly RenderStateTracker fillHelper;

  private readonly IExportOptions options;

  private PathValidator validator;

  public RenderContext3(IRenderDocument provider, IExportOptions loadOptions)
  {
    document = provider;
    fillHelper = new RenderStateTracker(this);
    options = loadOptions;
    validator = new PathValidator();
  }

  internal int NextId()
  {
    // Pre-increment, so ids start at 1 and rise by one per call: 1, 2, 3.
    return this.idCounter = this.idCounter + 1;
  }

  internal IExportOptions GetOptions()
  {
    return options;
  }

  internal PageResourceRegistry GetHeader()
  {
    return document.asem();
  }

  internal LayerInfo GetLayerInfo()
  {
    return document.asep();
  }

  internal FrameCollectionWriter GetMaskInfo()
  {
    return document.asen();
  }

  internal ChannelInfo2 GetChannelInfo()
  {
    return document.aseo();
  }

  internal MetadataRecord GetColorInfo()
  {
    return document.asef();
  }

  internal FormFieldContainer GetResourceInfo()
  {
    return document.asek();
  }

  internal EncryptedLayerResource GetImageData()
  {
    return document.aseg();
  }

  internal RenderStateTracker GetFillHelper()
  {
    return fillHelper;
  }

  internal bool IsPlainMode()
  {
    return options.arzk();
  }

  internal IRenderDocument GetDocument()
  {
    return document;
  }

  internal PathValidator GetWorkingPalette()
  {
    return validator;
  }
}
