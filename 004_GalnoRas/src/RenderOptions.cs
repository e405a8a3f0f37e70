/// <summary>
/// Mutable settings for one render: which source pages to use, the output image format, watermark
/// text, password, extension and quality. A new instance has a from-index of 0, a to-index of 1, an
/// empty limited-page list and a quality of 90. GetSourcePagesIndexes chooses between the explicit
/// page list and the from/to range. GetNeedCreateCopyImage reports whether a password or an
/// extension is set.
/// </summary>
internal sealed class RenderOptions
{
  private int index;
  private int fromSourcePageIndex;
  private int toSourcePageIndex;
  private int[] limitedSourcePagesIndexes;
  private GalnoRas.Viewer.Drawing.Image2DFormat newImage2DFormat;
  private string watermark;
  private string password;
  private string extension;
  private byte quality;

  public RenderOptions()
  {
    SetToSourcePageIndex(1);
    // Uses an empty array rather than null so that GetSourcePagesIndexes can read Length. Setting
    // null later makes that call throw.
    SetLimitedSourcePagesIndexes(new int[0]);
    SetQuality((byte) 90);
  }

  public int GetIndex() => this.index;

  public void SetIndex(int value) => this.index = value;

  public int GetFromSourcePageIndex() => this.fromSourcePageIndex;

  public void SetFromSourcePageIndex(int value) => this.fromSourcePageIndex = value;

  public int GetToSourcePageIndex() => this.toSourcePageIndex;

  public void SetToSourcePageIndex(int value) => this.toSourcePageIndex = value;

  public int[] GetLimitedSourcePagesIndexes() => this.limitedSourcePagesIndexes;

  public void SetLimitedSourcePagesIndexes(int[] value) => this.limitedSourcePagesIndexes = value;

  /// <summary>Gets the indexes of the needed source pages.</summary>
  /// <returns>The source pages indexes.</returns>
  public System.Collections.Generic.IEnumerable<int> GetSourcePagesIndexes()
  {
    // A non-empty explicit list takes precedence; the range is used only when the list is empty.
    if (this.GetLimitedSourcePagesIndexes().Length != 0)
      return (System.Collections.Generic.IEnumerable<int>) this.GetLimitedSourcePagesIndexes();
    // fromSourcePageIndex is shifted up by one before the call, so with the default values this is
    // CreateRange(1, 1).
    return (System.Collections.Generic.IEnumerable<int>) ArrayHelpers2.CreateRange(this.GetFromSourcePageIndex() + 1, this.GetToSourcePageIndex());
  }

  public GalnoRas.Viewer.Drawing.Image2DFormat GetNewType() => this.newImage2DFormat;

  public void SetNewType(GalnoRas.Viewer.Drawing.Image2DFormat value) => this.newImage2DFormat = value;

  public bool HasWatermark() => !string.IsNullOrEmpty(this.GetWatermark());

  public string GetWatermark() => this.watermark;

  public void SetWatermark(string value) => this.watermark = value;

  public string GetPassword() => this.password;

  public void SetPassword(string value) => this.password = value;

  public string GetExtension() => this.extension;

  public void SetExtension(string value) => this.extension = value;

  public bool GetNeedCreateCopyImage()
  {
    // A watermark alone does not require a copy, and null and empty strings count as unset.
    return !string.IsNullOrEmpty(this.GetPassword()) || !string.IsNullOrEmpty(this.GetExtension());
  }

  public byte GetQuality() => this.quality;

  public void SetQuality(byte value) => this.quality = value;
}
