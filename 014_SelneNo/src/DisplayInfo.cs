internal sealed partial class DisplayInfo : StyleValueBase
{
  private readonly Aspose.Css.Model.Type.Display display;
  private readonly NameListValue layout;
  private readonly bool shown;

  /// <summary>
  /// Builds a DisplayInfo from a parsed value; the display, layout and shown fields are read-only,
  /// so they are fixed once built.
  /// </summary>
  internal static DisplayInfo Create(ValueCodeBase a) => new DisplayInfo(a);

  public Aspose.Css.Model.Type.Display GetDisplay() => this.display;

  public NameListValue GetLayout() => this.layout;

  public bool IsShown() => this.shown;
}
