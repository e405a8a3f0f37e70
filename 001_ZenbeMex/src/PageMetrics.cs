/// <summary>
/// Holds a page's margins, header and footer distances, gutter width and page width as floats, plus
/// enabled and hidden flags. Every getter and setter reads or writes its field directly, with no
/// checks or conversion, so nothing keeps the margins within the page width. Values stay 0 and
/// false until set, and callers must keep them consistent with each other.
/// </summary>
internal sealed class PageMetrics
{
  private float leftMargin;
  private float topMargin;
  private float rightMargin;
  private float bottomMargin;
  private float headerDistance;
  private float footerDistance;
  private float gutterWidth;
  private float pageWidth;
  private bool enabled;
  private bool hidden;

  internal float GetLeftMargin() => this.leftMargin;

  internal void SetLeftMargin(float value) => this.leftMargin = value;

  internal float GetTopMargin() => this.topMargin;

  internal void SetTopMargin(float value) => this.topMargin = value;

  internal float GetRightMargin() => this.rightMargin;

  internal void SetRightMargin(float value) => this.rightMargin = value;

  internal float GetBottomMargin() => this.bottomMargin;

  internal void SetBottomMargin(float value) => this.bottomMargin = value;

  internal float GetHeaderDistance() => this.headerDistance;

  internal void SetHeaderDistance(float value) => this.headerDistance = value;

  internal float GetFooterDistance() => this.footerDistance;

  internal void SetFooterDistance(float value) => this.footerDistance = value;

  internal float GetGutterWidth() => this.gutterWidth;

  internal void SetGutterWidth(float value) => this.gutterWidth = value;

  internal float GetPageWidth() => this.pageWidth;

  internal void SetPageWidth(float value) => this.pageWidth = value;

  public bool GetEnabled() => this.enabled;

  public void SetEnabled(bool value) => this.enabled = value;

  public bool GetHidden() => this.hidden;

  public void SetHidden(bool value) => this.hidden = value;
}
