/*
 * Gives typed access to one PropertyStore2. Each getter reads one PropertyKey2 through the base
 * GetValue and casts the result. GetValueReader returns a DrawingPropertiesView built over the
 * same store when the accessor is created.
 */
#nullable disable
namespace ZenbeMex
{
    internal sealed class ValueAccessor(PropertyStore2 store) : SettingsAccessorBase(store)
    {
    private readonly DrawingPropertiesView drawingView = new DrawingPropertiesView(store);

    /// <summary>
    /// Each cast unboxes directly, so a stored value of an incompatible type throws
    /// InvalidCastException and null throws NullReferenceException for value-type getters; the
    /// string getters return null.
    /// </summary>
    internal ArrowStyle GetNodeValue() => (ArrowStyle) this.GetValue(PropertyKey2.NodeValue);

    internal bool GetFlagA() => (bool) this.GetValue(PropertyKey2.FlagA);

    internal double GetScaleA() => (double) this.GetValue(PropertyKey2.ScaleA);

    internal string GetNameText() => (string) this.GetValue(PropertyKey2.NameText);

    internal double GetScaleB() => (double) this.GetValue(PropertyKey2.ScaleB);

    internal double GetScaleC() => (double) this.GetValue(PropertyKey2.ScaleC);

    internal bool GetFlagB() => (bool) this.GetValue(PropertyKey2.FlagB);

    internal double GetScaleD() => (double) this.GetValue(PropertyKey2.ScaleD);

    internal string GetLabelText() => (string) this.GetValue(PropertyKey2.LabelText);

    internal CurveInterpolation GetStyleRef() => (CurveInterpolation) this.GetValue(PropertyKey2.StyleRef);

    internal bool GetFlagC() => (bool) this.GetValue(PropertyKey2.FlagC);

    internal TrendlineType GetContainerRef() => (TrendlineType) this.GetValue(PropertyKey2.ContainerRef);

    internal int GetCountA() => (int) this.GetValue(PropertyKey2.CountA);

    internal int GetCountB() => (int) this.GetValue(PropertyKey2.CountB);

    internal bool GetFlagD() => (bool) this.GetValue(PropertyKey2.FlagD);

    internal DrawingPropertiesView GetValueReader() => this.drawingView;
  }
}
