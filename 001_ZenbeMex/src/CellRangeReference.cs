/*
 * Holds three nodes: a ByteToken name and two HeaderBlock values. They are built either from an
 * ArgumentList parsed from an object or a source stream, or directly from a string and two
 * integers. Serialize writes them back as a ValueCollection2 in that same order, which the private
 * constructor reads by index 0, 1 and 2.
 */
using System;

#nullable disable
internal sealed class CellRangeReference : NodeBase2
{
  private readonly ByteToken sheetName;
  private readonly HeaderBlock firstColumn;
  private readonly HeaderBlock lastColumn;

  private CellRangeReference(ArgumentList arguments)
  {
    int count = arguments.Count;
    // Exactly three entries are required. The message appends the actual count, so a list of 2
    // entries gives the fixed text followed by "2".
    if (count != 3)
      throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077943010));
    this.sheetName = ByteToken.FromObject(arguments[0]);
    this.firstColumn = HeaderBlock.ewhj(arguments[1]);
    this.lastColumn = HeaderBlock.ewhj(arguments[2]);
  }

  public CellRangeReference(string sheetName, int firstColumn, int lastColumn)
  {
    this.sheetName = new ByteToken(sheetName, true);
    this.firstColumn = new HeaderBlock(firstColumn);
    this.lastColumn = new HeaderBlock(lastColumn);
  }

  public static CellRangeReference FromObject(object value)
  {
    if (value == null)
      return null;
    // Returns null for null input and the same instance when value is already a
    // CellRangeReference. Anything else is parsed with ArgumentList.amml and can throw from the
    // count check.
    return value is CellRangeReference obj ? obj : new CellRangeReference(ArgumentList.amml(value));
  }

  public static CellRangeReference FromSource(SourceStream source, bool isExplicit) => new CellRangeReference(ArgumentList.amml(source, isExplicit));

  /// <summary>
  /// Same as FromSource except that parsing goes through ArgumentList.ammm.
  /// </summary>
  public static CellRangeReference FromCompact(SourceStream source, bool isExplicit) => new CellRangeReference(ArgumentList.ammm(source, isExplicit));

  public string GetSheetName() => this.sheetName.GetText();

  public BigNumber GetFirstColumn() => this.firstColumn.ewhl();

  public BigNumber GetLastColumn() => this.lastColumn.ewhl();

  public override AsnObject Serialize()
  {
    return new ValueCollection2(new NodeBase2[] { this.sheetName, this.firstColumn, this.lastColumn });
  }
}
