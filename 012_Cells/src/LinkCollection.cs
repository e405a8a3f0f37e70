/*
 * Keeps the workbook's external link records in list order, and each position serves as the link
 * index that references point at. Lookups scan linearly and return -1 when nothing matches, while
 * the add paths append and return the new position. AddSelfReference and ParseReference also
 * register an entry in the workbook's bcwl() table through bzou, with 65534 as both sheet bounds.
 * ParseReference resolves a "link!sheet" string, creating a DDE link and sheet entries when they
 * are missing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class LinkCollection : CollectionBase
{
  [IndexerName("cdlg")]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public NameDefinition this[int index] => (NameDefinition) this.InnerList[index];

  /// <summary>
  /// Reuses the first LinkKind.Same record or appends one, then returns the bzou result, the link
  /// index, and 65534 twice.
  /// </summary>
  public int[] AddSelfReference(Workbook3 workbook)
  {
    int linkIndex = -1;
    for (int index = 0; index < this.Count; ++index)
    {
      if (this[index].aofs() == LinkKind.Same)
      {
        linkIndex = index;
        break;
      }
    }
    if (linkIndex == -1)
    {
      this.InnerList.Add(new NameDefinition(LinkKind.Same));
      linkIndex = this.InnerList.Count - 1;
    }
    return new int[4]
    {
      workbook.bcwl().bzou((ushort) linkIndex, (ushort) 65534, (ushort) 65534),
      linkIndex,
      65534,
      65534
    };
  }

  /// <summary>
  /// Returns the position at which the definition was appended.
  /// </summary>
  public int Add(NameDefinition definition) => this.InnerList.Add(definition);

  internal int IndexOfName(string name)
  {
    for (int index = 0; index < this.Count; ++index)
    {
      if (this[index].aofp == name)
        return index;
    }
    return -1;
  }

  /// <summary>
  /// OLE links are matched on topic alone; application is used only when a new link is created.
  /// With create false, a missing link gives -1.
  /// </summary>
  internal int FindOrAddOleLink(string application, string topic, bool create)
  {
    for (int index = 0; index < this.Count; ++index)
    {
      NameDefinition definition = this[index];
      if (definition.aofs() == LinkKind.OLELink && definition.aogg() == topic)
        return index;
    }
    if (create)
    {
      NameDefinition definition = new NameDefinition(LinkKind.OLELink);
      this.Add(definition);
      definition.aofs(application, topic);
      return this.Count - 1;
    }
    return -1;
  }

  internal int IndexOf(NameDefinition definition)
  {
    for (int index = 0; index < this.Count; ++index)
    {
      if (this[index].aofs(definition))
        return index;
    }
    return -1;
  }

  /// <summary>
  /// Either branch appends a new definition and returns its position. When entry.aofx() is true,
  /// the new definition receives the source workbook's file name and the names of all its sheets.
  /// If the file name is null or empty, a fallback is built from pooled strings selected by apos().
  /// Otherwise the new definition copies aogb, the kind, a copy of the sheet-name array and aofu
  /// from entry.
  /// </summary>
  internal int AddEntry(Workbook3 workbook, Workbook3 source, NameDefinition entry)
  {
    string[] sheetNames = null;
    int result = -1;
    if (entry.aofx())
    {
      NameDefinition definition = new NameDefinition();
      result = this.InnerList.Count;
      this.InnerList.Add(definition);
      string fileName = source.bcwg().apog();
      if (fileName == null || fileName == string.Empty)
        fileName = StringPool.Lookup(-188055072) + (!source.bcwg().apos() ? StringPool.Lookup(-187823055) : StringPool.Lookup(-187822924));
      sheetNames = new string[source.Count];
      for (int index = 0; index < source.Count; ++index)
        sheetNames[index] = source[index].opo();
      definition.aofs(fileName, sheetNames, Flags.None);
    }
    else
    {
      NameDefinition definition = new NameDefinition();
      definition.aofx(entry.aogb());
      definition.aofs(entry.aofs());
      result = this.InnerList.Count;
      this.InnerList.Add(definition);
      if (entry.aofv() != null)
      {
        sheetNames = new string[entry.aofv().Length];
        Array.Copy(entry.aofv(), sheetNames, sheetNames.Length);
        definition.aofs(sheetNames);
      }
      definition.aofs(entry.aofu());
    }
    return result;
  }

  internal static int[] ParseReference(Workbook3 workbook, string reference)
  {
    string[] parts = reference.Split('!');
    string linkName = parts[0];
    string sheetName = parts[1];
    // A quoted sheet name loses its first and last characters, so 'My Sheet' becomes My Sheet.
    if (sheetName[0] == '\'')
      sheetName = sheetName.Substring(1, sheetName.Length - 2);
    int linkIndex = -1;
    LinkCollection links = workbook.bcwu();
    int referenceIndex = -1;
    NameDefinition link = null;
    // A link part of the form [n] with numeric n selects link n directly; "[2]!Sheet1", for
    // example, uses links[2].
    if (linkName != null && linkName.Length > 2 && linkName[0] == '[' && linkName[linkName.Length - 1] == ']' && NumericText.IsNumericFormat(linkName.Substring(1, linkName.Length - 2)))
    {
      string indexText = linkName.Substring(1, linkName.Length - 2);
      linkIndex = int.Parse(indexText);
      link = links[linkIndex];
      referenceIndex = workbook.bcwl().bzou(linkIndex, 65534, 65534, false);
    }
    else
    {
      // Otherwise the link part is read as "application|topic" and compared with the first two
      // parts that aogf returns for each DDE or OLE link.
      string[] linkParts = linkName.Split('|');
      for (int index = 0; index < links.Count; ++index)
      {
        NameDefinition candidate = links[index];
        if (candidate.aofs() == LinkKind.DDELink || candidate.aofs() == LinkKind.OLELink)
        {
          string[] candidateParts = candidate.aogf();
          if (candidateParts[0] == linkParts[0] && candidateParts[1] == linkParts[1])
          {
            linkIndex = index;
            break;
          }
        }
      }
      if (linkIndex != -1)
      {
        link = links[linkIndex];
        referenceIndex = workbook.bcwl().bzou(linkIndex, 65534, 65534, false);
      }
      else
      {
        link = new NameDefinition(LinkKind.DDELink);
        link.aofs(linkParts[0], linkParts[1]);
        links.Add(link);
        linkIndex = links.Count - 1;
        referenceIndex = workbook.bcwl().bzou((int) (ushort) linkIndex, 65534, 65534);
      }
    }
    ArrayList sheets = link.aofu();
    int sheetIndex = -1;
    for (int index = 0; index < sheets.Count; ++index)
    {
      if (((CellReference3) sheets[index]).apdr() == sheetName)
      {
        sheetIndex = index;
        break;
      }
    }
    // An unknown sheet is added to the link's sheet list. An empty list also gets a terminator
    // entry named by a pooled string. If the terminator is already last, the new sheet is inserted
    // before it so the terminator stays at the end.
    if (sheetIndex == -1)
    {
      if (sheets.Count == 0)
      {
        sheetIndex = 0;
        CellReference3 sheet = new CellReference3(link);
        sheet.apdn(sheetName);
        sheets.Add(sheet);
        CellReference3 terminator = new CellReference3(link);
        terminator.apdn(StringPool.Lookup(-187792207));
        sheets.Add(terminator);
      }
      else
      {
        CellReference3 sheet = new CellReference3(link);
        sheet.apdn(sheetName);
        if (((CellReference3) sheets[sheets.Count - 1]).apdr() == StringPool.Lookup(-187792207))
        {
          sheetIndex = sheets.Count - 1;
          sheets.Insert(sheetIndex, sheet);
        }
        else
        {
          sheets.Add(sheet);
          sheetIndex = sheets.Count - 1;
        }
      }
    }
    // The sheet position is returned one-based, so the first sheet, at index 0, is reported as 1.
    return new int[2]
    {
      referenceIndex,
      sheetIndex + 1
    };
  }
}
