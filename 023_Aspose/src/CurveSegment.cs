/*
 * Reads and evaluates an ICC parametric curve. ReadCurve checks the tag signature, reads the
 * function type, then reads as many parameters into gas as that type needs. Evaluate and
 * IsConstant branch on the same stored type.
 */
using System;
internal sealed class CurveSegment : CurveTagData
{
  private short functionType;

  public override void ReadCurve(ByteReader reader)
  {
    this.dre = (ColorSpaceSignature) reader.kmq();
    this.ValidateHeader();
    this.drf = reader.kmq();
    this.functionType = (short) reader.kmp();
    // This value is read but not kept, so the parameters start after it.
    reader.kmp();
    short type = this.functionType;
    ushort count;
    switch (type)
    {
      case 0:
        count = (ushort) 1;
        break;
      case 1:
        count = (ushort) 3;
        break;
      case 2:
        count = (ushort) 4;
        break;
      case 3:
        count = (ushort) 5;
        break;
      case 4:
        count = (ushort) 7;
        break;
      // For an unknown type this call reads no parameters; Evaluate then returns its input and
      // IsConstant returns true.
      default:
        count = (ushort) 0;
        break;
    }
    if (count != (ushort) 0)
      this.gas = reader.c(count);
  }

  public override bool IsConstant()
  {
    switch (this.functionType)
    {
      case 0:
        // Type 0 raises x to the power gas[0], so an exponent that ColorMath2.IsOne accepts leaves
        // the input unchanged.
        return ColorMath2.IsOne(this.gas[0]);
      case 1:
      case 2:
      case 3:
      case 4:
        return false;
      default:
        return true;
    }
  }

  public override float Evaluate(float value)
  {
    float x = ColorMath2.Clamp01(value);
    float[] p = this.gas;
    switch (this.functionType)
    {
      case 0:
        return (float) Math.Pow((double) x, (double) p[0]);
      case 1:
        // Below the break point -p[2]/p[1] the result is 0; e.g. p = [2, 1, -0.5] with x = 0.75
        // gives 0.25^2 = 0.0625, while x = 0.4 gives 0.
        return x >= -p[2] / p[1] ? (float) Math.Pow((double) (p[1] * x + p[2]), (double) p[0]) : 0.0f;
      case 2:
        return x >= -p[2] / p[1] ? (float) Math.Pow((double) p[1] * (double) x + (double) p[2], (double) p[0]) + p[3] : p[3];
      case 3:
        return x >= p[4] ? (float) Math.Pow((double) p[1] * (double) x + (double) p[2], (double) p[0]) : p[3] * x;
      case 4:
        return x >= p[4] ? (float) Math.Pow((double) p[1] * (double) x + (double) p[2], (double) p[0]) + p[5] : p[3] * x + p[6];
      default:
        return x;
    }
  }

  protected override void ValidateHeader()
  {
    if (this.dre != ColorSpaceSignature.ParametricCurve)
      throw new DataException();
  }
}
