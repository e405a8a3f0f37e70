/*
 * Getters for appearance, name and typed values; only the entries array has a setter.
 */
#nullable disable
internal interface IDocumentPart
{
  ArgbColor3 GetColor();

  Brush3 GetBody();

  string GetName();

  TypedValue[] GetItems();

  int GetCount();

  TypedValue[] GetEntries();

  void SetEntries(TypedValue[] entries);
}
