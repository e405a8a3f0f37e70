/// <summary>
/// Frame loader that passes offset, source, context, options and rectangle straight to its base.
/// </summary>
internal sealed class PsdLoader : FrameLoader
{
  public PsdLoader(int offset, TiffStripDecoder source, ILoadContext context, Aspose.PSD.LoadOptions loadOptions, Aspose.PSD.Rectangle rect) : 
    base(offset, source, context, loadOptions, rect)
  {
  }
}
