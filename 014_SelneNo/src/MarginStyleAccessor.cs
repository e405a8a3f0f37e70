/// <summary>
/// Reads the four margin properties from a StyleResolver obtained by casting the session's
/// document. Each getter looks up the property's index with GetIndexByKey and computes it through
/// ComputeGlobalValue. The scope is either the one fixed at construction or, in the two-argument
/// ResolveValue, one given per call. The result is wrapped as a FontFamilyValue.
/// </summary>
internal sealed class MarginStyleAccessor : CssPropertyRules
{
  private readonly StyleResolver resolver;
  private readonly string scope;
  private IDocumentSession session;

  /// <summary>
  /// Create goes through this constructor, so the scope stays null.
  /// </summary>
  private MarginStyleAccessor(IDocumentSession a)
    : this(a, (string) null)
  {
  }

  private MarginStyleAccessor(IDocumentSession a, string b)
  {
    this.session = a;
    this.scope = b;
    // The cast throws InvalidCastException when the session's document is not a StyleResolver.
    this.resolver = (StyleResolver) a.GetDocument();
  }

  internal static MarginStyleAccessor Create(IDocumentSession a) => new MarginStyleAccessor(a);

  /// <summary>
  /// Uses nothing from this instance and returns a new accessor with its own session and scope.
  /// </summary>
  internal MarginStyleAccessor CreateScoped(IDocumentSession a, string b) => new MarginStyleAccessor(a, b);

  internal override ValueCodeBase ResolveValue(CssProperty2 a)
  {
    int index = this.resolver.GetIndexByKey(a);
    return this.resolver.ComputeGlobalValue(this.scope, index);
  }

  internal override ValueCodeBase ResolveValue(CssProperty2 a, string b)
  {
    int index = this.resolver.GetIndexByKey(a);
    return this.resolver.ComputeGlobalValue(b, index);
  }

  public FontFamilyValue GetMarginTop() => FontFamilyValue.Create(this.ResolveValue(CssProperty2.MarginTop));

  public FontFamilyValue GetMarginRight() => FontFamilyValue.Create(this.ResolveValue(CssProperty2.MarginRight));

  public FontFamilyValue GetMarginBottom() => FontFamilyValue.Create(this.ResolveValue(CssProperty2.MarginBottom));

  public FontFamilyValue GetMarginLeft() => FontFamilyValue.Create(this.ResolveValue(CssProperty2.MarginLeft));
}
