/*
 * Returns text by index and checks whether a name has an entry.
 */
#nullable disable
internal interface INameLookup
{
  string GetTextAt(int index);

  bool HasEntry(string name);
}
