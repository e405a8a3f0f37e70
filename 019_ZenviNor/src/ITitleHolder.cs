/*
 * Get and set pair for a single string title value.
 */
#nullable disable
internal interface ITitleHolder
{
  string GetTitle();

  void SetTitle(string value);
}
