/*
 * Supplies an ObjectReader2 subclass for the WordWrap CSS property. A static registry maps two
 * keyword strings, fetched from ResourceStrings2, to StyleCatalog.Primitives2 coded values. The
 * overrides return that registry, a true flag, and fjsu, which is also one of the registered
 * entries.
 */
using System.Runtime.CompilerServices;

internal sealed class TextFormatter : ObjectReader2
{
  /// <summary>
  /// Filled once by the static constructor and shared by every instance, so each caller gets the
  /// same registry object.
  /// </summary>
  private static Registry2<CodedValue> keywords;

  static TextFormatter()
  {
    TextFormatter.keywords = new Registry2<CodedValue>();
    TextFormatter.keywords.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
    TextFormatter.keywords.droj(ResourceStrings2.GetString(-923520965), StyleCatalog.Primitives2.fkda);
  }

  /// <inheritdoc />
  [SpecialName]
  public override string __n455d4ee060fce88cf2574e78() => ResourceStrings2.GetString(-923511015);

  /// <inheritdoc />
  [SpecialName]
  public override CssProperty __ne3d553972a944a2009311709() => CssProperty.WordWrap;

  /// <inheritdoc />
  [SpecialName]
  public override bool __n99ef870c2df41e92d7c12775() => true;

  /// <inheritdoc />
  public override Registry2<CodedValue> __n0dc31d2ade3f300a2acd023c() => TextFormatter.keywords;

  /// <inheritdoc />
  public override CodedValue __n6f94d59f289628240663eb27() => StyleCatalog.Primitives2.fjsu;
}
