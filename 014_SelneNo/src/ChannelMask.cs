/*
 * Serializable holder of eleven unsigned cells, an integer raster table and a 16-bit tag, each
 * reached through a get/set pair. The object disposes the table, and GetValue hands out a shallow
 * copy that keeps pointing at the same table.
 */
using System;

[Configuration(FormatKind.Serializable)]
internal sealed class ChannelMask : IBoxed, IDisposable
{
  [Serialized]
  private uint cell1;
  [Serialized]
  private uint cell2;
  [Serialized]
  private uint cell3;
  [Serialized]
  private uint cell4;
  [Serialized]
  private uint cell5;
  [Serialized]
  private uint cell6;
  [Serialized]
  private uint cell7;
  [Serialized]
  private uint cell8;
  [Serialized]
  private uint cell9;
  [Serialized]
  private uint cell10;
  [Serialized]
  private uint cell11;
  /// <summary>
  /// The only reference-type field: Dispose releases it, and clones made by GetValue share it.
  /// </summary>
  [Serialized]
  private RasterBuffer2<int> table;
  [Serialized]
  private ushort tag;

  public ChannelMask()
  {
  }

  public UInt32 GetCell1()=> this.cell1;
  public void SetCell1(UInt32 value)
    => this.cell1 = value;
  public UInt32 GetCell2()=> this.cell2;
  public void SetCell2(UInt32 value)
    => this.cell2 = value;
  public UInt32 GetCell3()=> this.cell3;
  public void SetCell3(UInt32 value)
    => this.cell3 = value;
  public UInt32 GetCell4()=> this.cell4;
  public void SetCell4(UInt32 value)
    => this.cell4 = value;
  public UInt32 GetCell5()=> this.cell5;
  public void SetCell5(UInt32 value)
    => this.cell5 = value;
  public UInt32 GetCell6()=> this.cell6;
  public void SetCell6(UInt32 value)
    => this.cell6 = value;
  public UInt32 GetCell7()=> this.cell7;
  public void SetCell7(UInt32 value)
    => this.cell7 = value;
  public UInt32 GetCell8()=> this.cell8;
  public void SetCell8(UInt32 value)
    => this.cell8 = value;
  public UInt32 GetCell9()=> this.cell9;
  public void SetCell9(UInt32 value)
    => this.cell9 = value;
  public UInt32 GetCell10()=> this.cell10;
  public void SetCell10(UInt32 value)
    => this.cell10 = value;
  public UInt32 GetCell11()=> this.cell11;
  public void SetCell11(UInt32 value)
    => this.cell11 = value;
  public RasterBuffer2<int> GetTable()=> this.table;
  public void SetTable(RasterBuffer2<int> value)
    => this.table = value;
  public UInt16 GetTag()=> this.tag;
  public void SetTag(UInt16 value)
    => this.tag = value;

  /// <summary>
  /// A null table is skipped; otherwise the table is disposed but the field is not cleared, so
  /// GetTable still returns the disposed buffer afterwards.
  /// </summary>
  public void Dispose()
  {
    RasterBuffer2<int> table = this.GetTable();
    if (table == null)
      return;
    table.Dispose();
  }

  /// <summary>
  /// MemberwiseClone copies the cells and tag by value but the table by reference, so disposing
  /// either the clone or the original disposes the buffer both use.
  /// </summary>
  public object GetValue()=> this.MemberwiseClone();
}
