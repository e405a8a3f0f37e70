/*
 * Get and set pair for a single string text value.
 */
#nullable disable
internal interface ITextHolder2
{
  string GetText();

  void SetText(string value);
}
