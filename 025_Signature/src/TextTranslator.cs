/// <summary>
/// Looks up strings in an EmbeddedResource that is created on the first Translate call and reused
/// on later calls.
/// </summary>
internal static class TextTranslator
{
  private static EmbeddedResource resource;

  static TextTranslator()
  {
  }

  internal static string Translate(string document)
  {
    if (TextTranslator.resource == null)
      TextTranslator.resource = new EmbeddedResource();
    return TextTranslator.resource.GetString(document);
  }
}
