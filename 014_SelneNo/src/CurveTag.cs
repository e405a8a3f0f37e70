/*
 * Reads and evaluates a tone curve record, mapping an input in [0,1] through either an identity, a
 * single exponent or a table of sampled points. ProcessRecord reads the type tag first and has
 * ResetState reject anything other than Curv, then stores auwp and the sample table in accm.
 * Evaluate and IsComplete both read that table.
 */
using System;

internal sealed class CurveTag : CurveSolver
{
  public override void ProcessRecord(BigEndianReader3 reader)
  {
    this.auwo = (BoxType3) reader.ReadUInt32();
    this.ResetState();
    this.auwp = reader.ReadUInt32();
    uint num = reader.ReadUInt32();
    // Reject counts above int.MaxValue before the cast, because the cast would otherwise wrap to a
    // negative length.
    if (num > int.MaxValue)
      throw new InvalidBoxException();
    this.accm = reader.ReadNormalizedUInt16((int) num);
  }

  public override float Evaluate(float value)
  {
    float num1 = ColorMath2.ClampUnit(value);
    int length = this.accm.Length;
    if (length == 0)
      return num1;
    if (length == 1)
      return (float) Math.Pow((double) num1, (double) this.accm[0] * 255.99609375);
    float[] accm = this.accm;
    int num2 = length - 1;
    // Finds the lower sample by scaling the input to the table. For example, 5 entries and an
    // input of 0.6 give 2.4, so index 2 and fraction 0.4.
    int num3 = (int) ((double) num1 * (double) num2);
    // An input of exactly 1 lands on the last entry, and there is no next sample to interpolate
    // toward.
    if (num3 == num2)
      return accm[num3];
    float num4 = (float) ((double) num1 * (double) num2 - (double) num3);
    float num5 = accm[num3];
    float num6 = num5 + (accm[num3 + 1] - num5) * num4;
    if ((double) num6 > 1.0)
      num6 = 1f;
    return num6;
  }

  public override bool IsComplete()
  {
    if (this.GetCurveValues().Length == 0)
      return true;
    if (this.GetCurveValues().Length == 1)
      return ColorMath2.IsApproximatelyOne(this.accm[0] * 255.9961f);
    float num = (float) (this.accm.Length - 1);
    for (int index = 0; index < this.accm.Length; ++index)
    {
      // The curve counts as identity only when every sample lies within 1e-7 of index/(n-1).
      if ((double) Math.Abs(this.accm[index] - (float) index / num) > 1.0000000116860974E-07)
        return false;
    }
    return true;
  }

  protected override void ResetState()
  {
    if (this.auwo == BoxType3.Curv)
      return;
    throw new InvalidBoxException();
  }
}
