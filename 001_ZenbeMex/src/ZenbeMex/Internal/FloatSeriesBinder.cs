/*
 * Turns the items' float values into an RGB colour for the primary or the secondary colour map, as
 * chosen at construction. PushFloatValues does nothing unless the item count equals the map's
 * component count. It throws a LayoutException if any item is not a FrameTiming.
 */
namespace ZenbeMex.Internal;

internal sealed class FloatSeriesBinder : BlockBase
{
    private readonly bool isSecondary;

    public FloatSeriesBinder(bool secondary, BlockSource source)
      : base(LayoutKind.FloatSeries, source, 0)
    {
      this.isSecondary = secondary;
    }

    internal override void PushFloatValues()
    {
      ColorMapBase map = this.isSecondary ? this.GetOwner().GetColorState().GetSecondaryMap() : this.GetOwner().GetColorState().GetPrimaryMap();
      if (this.GetItems() == null || map.ComponentCount != this.GetItems().Count)
        return;
      float[] values = new float[map.ComponentCount];
      for (int index = 0; index < map.ComponentCount; ++index)
      {
        if (!(this.GetItems()[index] is FrameTiming timing))
          throw new LayoutException(StringTable2.Lookup(-2077002487));
        values[index] = (float) timing.GetValue();
      }
      if (this.isSecondary)
        this.GetOwner().GetColorState().SetSecondaryRgb(map.ToRgb((SpanView<float>) values));
      else
        this.GetOwner().GetColorState().SetPrimaryRgb(map.ToRgb((SpanView<float>) values));
    }
}
