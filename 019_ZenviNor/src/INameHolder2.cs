/*
 * Get and set pair for a single string name value.
 */
#nullable disable
internal interface INameHolder2
{
  string GetName5();

  void SetName5(string value);
}
