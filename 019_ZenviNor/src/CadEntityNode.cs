/*
 * Holds seven separate string values, each with its own getter and setter, and registers itself
 * with an element container. Add first adds the node to the container. It then passes the node to
 * the container's visitor methods once for each text-bearing interface it implements, so each role
 * is reported separately. GetTitle2 and GetTitle read different fields (heading and title), so
 * setting one never changes the other.
 */
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class CadEntityNode : ICadDocument2, ITextSetting, ITitleHolder, ISummary, ICaptioned3, ITitledItem, ILabelled
{
  private string label;
  private string text;
  private string heading;
  private string summary;
  private string caption;
  private string title;
  private string description;

  /// <summary>
  /// Only the label is set here; every other field stays null until its setter is called.
  /// </summary>
  public CadEntityNode(string a) => this.SetLabel4(a);

  [SpecialName]
  public string GetLabel4() => this.label;

  [SpecialName]
  public void SetLabel4(string a) => this.label = a;

  [SpecialName]
  public string ReadText() => this.text;

  [SpecialName]
  public void WriteText(string a) => this.text = a;

  [SpecialName]
  public string GetTitle2() => this.heading;

  [SpecialName]
  public void SetTitle(string a) => this.heading = a;

  [SpecialName]
  public string GetSummary() => this.summary;

  [SpecialName]
  public void SetSummary(string a) => this.summary = a;

  [SpecialName]
  public string GetCaption() => this.caption;

  [SpecialName]
  public void SetCaption(string a) => this.caption = a;

  [SpecialName]
  public string GetTitle() => this.title;

  [SpecialName]
  public void SetTitle3(string a) => this.title = a;

  [SpecialName]
  public string GetDescription() => this.description;

  [SpecialName]
  public void SetDescription(string a) => this.description = a;

  public void Add(IElementContainer a)
  {
    // A null container is ignored. Any other container must also implement IEntityVisitor3, or the
    // casts below throw InvalidCastException.
    switch (a)
    {
      case null:
        break;
      default:
        // The container receives the node first, then one visitor call per role in this fixed
        // order.
        a.Add((ICadDocument2) this);
        ((IEntityVisitor3) a).Visit32((ITextSetting) this);
        ((IEntityVisitor3) a).Visit3((ITitleHolder) this);
        ((IEntityVisitor3) a).Visit11((ISummary) this);
        ((IEntityVisitor3) a).Visit22((ICaptioned3) this);
        ((IEntityVisitor3) a).Visit14((ITitledItem) this);
        ((IEntityVisitor3) a).Visit42((ILabelled) this);
        break;
    }
  }
}
