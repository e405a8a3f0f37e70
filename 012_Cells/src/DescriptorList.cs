/*
 * Collects EncodedPayload items built from CellFormat entries, taken from a workbook's document
 * state or from an attribute set.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class DescriptorList : ArrayList
{
  internal static EncodedPayload ToItemCollection(CellFormat item)
  {
    EncodedPayload payload = new EncodedPayload();
    payload.SetKind(item.cdbz);
    payload.SetData(item.tvr());
    // bfar is set only when cdbz equals format code 4.
    payload.bfar = item.cdbz == (ImageFormatCode) 4;
    return payload;
  }

  internal void AddAll(AttributeSet3 colDataPoint)
  {
    foreach (CellFormat item in colDataPoint)
    {
      EncodedPayload payload = DescriptorList.ToItemCollection(item);
      this.Add((object) payload);
    }
  }

  private void AddState(DocumentState gridDataPoint)
  {
    // A null state, a null attribute set or an empty one adds nothing.
    if (gridDataPoint == null || gridDataPoint.attributes == null || gridDataPoint.attributes.Count == 0)
      return;
    AttributeSet3 colDataPoint = gridDataPoint.attributes;
    this.AddAll(colDataPoint);
  }

  internal void AddSource(Workbook3 gridChartInternals) => this.AddState(gridChartInternals.bcxv());

  /// <summary>
  /// The cast throws InvalidCastException if something other than an EncodedPayload was added
  /// through the base ArrayList.
  /// </summary>
  [IndexerName("cdgs")]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public EncodedPayload this[int index] => (EncodedPayload) base[index];
}
