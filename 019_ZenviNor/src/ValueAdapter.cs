/// <summary>
/// Exposes scale, DPI and quality settings by forwarding every getter and setter to a
/// MeasurementModel, so the adapter stores no values itself.
/// </summary>
[StringValue]
internal sealed class ValueAdapter : IScaleSettings
{
  private MeasurementModel model;

  public ValueAdapter()
  {
    this.model = new MeasurementModel();
    // A new model starts at quality 50; the other settings keep the model's own defaults.
    this.model.SetQuality(50);
  }

  internal ValueAdapter(MeasurementModel model)
  {
    // Wraps the given model as is, so writes through the adapter change it for any other holder
    // too.
    this.model = model;
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public double __n2ecca17cbb711f88bf9df894()
  {
    return this.model.__n2ecca17cbb711f88bf9df894();
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public void SetScale(double dbl)
  {
    this.model.SetScale(dbl);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public int GetDpi()
  {
    return this.model.GetDpi();
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public void SetDpi(int i)
  {
    this.model.SetDpi(i);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public int GetQuality()
  {
    return this.model.GetQuality();
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public void SetQuality(int i)
  {
    this.model.SetQuality(i);
  }
}
