/*
 * Takes up to three optional attributes off the front of a value sequence: Cad463 as a double,
 * then Cad063 as a short, then Cad421 as an int, storing each in a nullable field. Each match
 * replaces the current value with container.GetHeader(), and the first value not matched is
 * returned to the caller.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class NullableAttributeCapture
{
  private double? doubleValue;
  private short? shortValue;
  private int? intValue;

  public NullableAttributeCapture()
  {
  }

  public double? GetDoubleValue() => this.doubleValue;

  public void SetDoubleValue(double? value) => this.doubleValue = value;

  public short? GetShortValue() => this.shortValue;

  public void SetShortValue(short? value) => this.shortValue = value;

  public int? GetIntValue() => this.intValue;

  public void SetIntValue(int? value) => this.intValue = value;

  internal CadEntityValue CaptureAttributes(CadEntityValue value, IPageContainer container)
  {
    // Each check runs once, in this order. If a Cad421 arrives before a Cad063, the int is
    // captured and the following Cad063 is returned unconsumed. Fields are never reset here, so
    // one left from an earlier call keeps its value when its attribute is absent.
    if (value.GetEntityAttribute() == CadEntityAttribute.Cad463)
    {
      this.SetDoubleValue(new double?(value.AsDouble()));
      value = container.GetHeader();
    }
    if (value.GetEntityAttribute() == CadEntityAttribute.Cad063)
    {
      this.SetShortValue(new short?(value.AsShort()));
      value = container.GetHeader();
    }
    if (value.GetEntityAttribute() == CadEntityAttribute.Cad421)
    {
      this.SetIntValue(new int?(value.AsInt()));
      value = container.GetHeader();
    }
    return value;
  }
}
