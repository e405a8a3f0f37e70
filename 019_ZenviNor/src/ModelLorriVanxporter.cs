/*
 * Collects bmet from the first GetIndex items of the record into an offset array. It passes that
 * array to Split with the selected brush and format, and to Group with the selected region, each
 * only when that selection is non-null.
 */
using System;

internal sealed class ModelLorriVanxporter : RasterOperationRenderer
{
 internal override void RenderCore(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
 {
  IndexedRecord6 record = (IndexedRecord6)shape;
  Offset2D[] offsets = new Offset2D[(int)record.GetIndex()];
  for (int index = 0; index < offsets.Length; index++)
  {
   offsets[index] = record.GetItems()[index].bmet();
  }
  if (context.GetSelectedBrush() != null)
  {
   bridge.Split(context.GetSelectedBrush(), offsets, context.GetSelectedFormat());
  }
  if (context.GetSelectedRegion() != null)
  {
   bridge.Group(context.GetSelectedRegion(), offsets);
  }
 }
}
