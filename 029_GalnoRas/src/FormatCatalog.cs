/*
 * Describes one fixed IEntry: name, path and display name come from fixed string-table entries,
 * the key is null, and GetTextMaps builds five IndexedTextMap objects, each mapping a single
 * index, 0 or 1, to one looked-up text.
 */
using System.Collections.Generic;

internal sealed class FormatCatalog : IEntry
{
  public string GetName() => StringTable.Lookup(678461257);

  public string GetKey() => (string) null;

  public string GetPath() => StringTable.Lookup(678461272);

  public IList<IndexedTextMap> GetTextMaps()
  {
    // A new list and new dictionaries are built on each call, so changing a returned map does not
    // affect later calls.
    return (IList<IndexedTextMap>) new List<IndexedTextMap>()
    {
      new IndexedTextMap(StringTable.Lookup(678461095), (IDictionary<int, string>) new Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678444686), (IDictionary<int, string>) new Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444798)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436450), (IDictionary<int, string>) new Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444611)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436370), (IDictionary<int, string>) new Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444611)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678444564), (IDictionary<int, string>) new Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444798)
        }
      })
    };
  }

  public string GetDisplayName() => StringTable.Lookup(678460795);

  public bool IsMatch(string value)
  {
    // ToLower uses the current culture before the comparison, and a null value throws
    // NullReferenceException.
    return !(value.ToLower() == StringTable.Lookup(678460746)) ? false : true;
  }

  public override string ToString() => this.GetDisplayName();
}
