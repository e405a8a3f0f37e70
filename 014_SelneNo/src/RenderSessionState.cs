/*
 * Combines a per-thread active flag with lazily created per-instance caches. IsActive returns true
 * once the flag is set; otherwise it checks two status values and sets the flag only when either
 * one is Licensed. GetCache chooses one of three cache objects by the runtime type of the
 * document.
 */
using System;

internal sealed class RenderSessionState
{
  /// <summary>
  /// ThreadStatic keeps one flag per thread, shared by every instance on that thread, so Activate
  /// on one thread does not affect another.
  /// </summary>
  [ThreadStatic]
  private static bool isActive;
  private KeywordList keywordList;
  private DefaultKeywordList defaultKeywordList;
  private ImageComponent imageComponent;
  private TextLengthLimiter lengthLimiter;

  public RenderSessionState()
  {
  }

  public void Activate() => RenderSessionState.isActive = true;

  /// <summary>
  /// Each cache is created on first request and then reused by this instance.
  /// </summary>
  private KeywordList GetKeywordList() => this.keywordList ?? (this.keywordList = new KeywordList());

  private DefaultKeywordList GetDefaultKeywordList() => this.defaultKeywordList ?? (this.defaultKeywordList = new DefaultKeywordList());

  private ImageComponent GetImageComponent() => this.imageComponent ?? (this.imageComponent = new ImageComponent());

  public bool IsActive()
  {
    if (RenderSessionState.isActive)
      return true;
    if (EmbeddedResourceLoader.GetResourceSet() != ewt.Licensed && SessionSettings.GetStatus() != xu.Licensed)
      return false;
    RenderSessionState.isActive = true;
    return true;
  }

  public void Deactivate() => RenderSessionState.isActive = false;

  public IBlockWriter GetCache(DocumentBase a)
  {
    // The type tests run in the order TrueTypeFont, FontTypeface, CodeSource, and any other type
    // throws ArgumentException.
    if (a is TrueTypeFont)
      return (IBlockWriter) this.GetKeywordList();
    if (a is FontTypeface)
      return (IBlockWriter) this.GetImageComponent();
    if (a is CodeSource)
      return (IBlockWriter) this.GetDefaultKeywordList();
    throw new ArgumentException(StringTable.GetString(1523056137));
  }

  public IFileNameResolver GetLayoutCache() => this.lengthLimiter ?? (this.lengthLimiter = new TextLengthLimiter(this));
}
