/*
 * Holds the parameters of a component transfer as plain mutable fields: a transfer type, a table
 * of values and five numbers. Each setter stores its argument unchanged with no validation. The
 * table setter keeps the caller's array reference, so later changes to that array show through
 * GetTableValues. Until they are set, the numbers read as zero and the table as null.
 */
using Aspose.Rendering.Garmenix.Filters;

internal sealed class ComponentTransferFunction : Sentinel
{
  private ComponentTransferType transferType;
  private float[] tableValues;
  private float amplitude;
  private float exponent;
  private float offset;
  private float slope;
  private float intercept;
  public ComponentTransferFunction()
  {
  }

  public ComponentTransferType GetTransferType()
  {
    return this.transferType;
  }

  public void SetTransferType(ComponentTransferType value)
  {
    this.transferType = value;
  }

  public float[] GetTableValues()
  {
    return this.tableValues;
  }

  public void SetTableValues(float[] value)
  {
    this.tableValues = value;
  }

  public float GetAmplitude()
  {
    return this.amplitude;
  }

  public void SetAmplitude(float value)
  {
    this.amplitude = value;
  }

  public float GetExponent()
  {
    return this.exponent;
  }

  public void SetExponent(float value)
  {
    this.exponent = value;
  }

  public float GetOffset()
  {
    return this.offset;
  }

  public void SetOffset(float value)
  {
    this.offset = value;
  }

  public float GetSlope()
  {
    return this.slope;
  }

  public void SetSlope(float value)
  {
    this.slope = value;
  }

  public float GetIntercept()
  {
    return this.intercept;
  }

  public void SetIntercept(float value)
  {
    this.intercept = value;
  }
}
