/*
 * Holds the seven signed 16-bit values of a 14-byte big-endian record: four angles in degrees and
 * three extra values. Each angle setter runs NormalizeAngles, which raises later angles by 360 so
 * the stored start, second, third and end values tend to ascend; the range tests and
 * GetRelativePosition use these stored values. The getters and Write instead reduce each angle
 * with % 360, so the bytes written can differ from the stored value. Reading those bytes back
 * normalizes them again.
 */
using System;

[StringValue]
internal sealed class ArcAngles
{
  private short startAngle;
  private short secondAngle;
  private short thirdAngle;
  private short endAngle;
  private short reservedA;
  private short reservedB;
  private short reservedC;

  public ArcAngles()
  {
    this.SetReservedA((short) 0);
    this.SetReservedB((short) 0);
    this.SetReservedC((short) 0);
  }

  public ArcAngles(byte[] data)
  {
    // Fourteen bytes are seven shorts of two bytes each, read in field order.
    if (data.Length != 14)
      throw new FormatException(ResourceStrings2.GetString(-923667177) + this.GetType()?.ToString() + ResourceStrings2.GetString(-923666707));
    // Start is set first and end last, so each NormalizeAngles call compares an angle against the
    // ones already set before it.
    this.SetStartAngle(BigEndianConverter.ReadInt16BigEndian(data, 0));
    this.SetSecondAngle(BigEndianConverter.ReadInt16BigEndian(data, 2));
    this.SetThirdAngle(BigEndianConverter.ReadInt16BigEndian(data, 4));
    this.SetEndAngle(BigEndianConverter.ReadInt16BigEndian(data, 6));
    this.SetReservedA(BigEndianConverter.ReadInt16BigEndian(data, 8));
    this.SetReservedB(BigEndianConverter.ReadInt16BigEndian(data, 10));
    this.SetReservedC(BigEndianConverter.ReadInt16BigEndian(data, 12));
  }

  public short GetReservedA() => this.reservedA;

  public void SetReservedA(short value) => this.reservedA = value;

  public short GetReservedB() => this.reservedB;

  public void SetReservedB(short value) => this.reservedB = value;

  public short GetReservedC() => this.reservedC;

  public void SetReservedC(short value) => this.reservedC = value;

  /// <summary>
  /// C# % keeps the dividend's sign: a stored 390 returns 30, and -30 stays -30.
  /// </summary>
  public short GetStartAngle() => (short) ((int) this.startAngle % 360);

  public void SetStartAngle(short value)
  {
    this.startAngle = value;
    this.NormalizeAngles();
  }

  public short GetSecondAngle() => (short) ((int) this.secondAngle % 360);

  public void SetSecondAngle(short value)
  {
    this.secondAngle = value;
    this.NormalizeAngles();
  }

  public short GetThirdAngle() => (short) ((int) this.thirdAngle % 360);

  public void SetThirdAngle(short value)
  {
    this.thirdAngle = value;
    this.NormalizeAngles();
  }

  public short GetEndAngle() => (short) ((int) this.endAngle % 360);

  public void SetEndAngle(short value)
  {
    this.endAngle = value;
    this.NormalizeAngles();
  }

  public bool ContainsAngle(double angle)
  {
    // Uses the normalized stored values; with start 300 and end set to 30 (stored 390), angle 10
    // fails here but 370 passes below.
    if (angle >= (double) this.startAngle && angle <= (double) this.endAngle)
      return true;
    if (angle + 360.0 >= (double) this.startAngle)
      return angle + 360.0 <= (double) this.endAngle;
    return false;
  }

  public bool IsWithinSecondSpan(double angle)
  {
    if (angle >= (double) this.secondAngle && angle <= (double) this.thirdAngle)
      return true;
    if (angle + 360.0 >= (double) this.secondAngle)
      return angle + 360.0 <= (double) this.thirdAngle;
    return false;
  }

  /// <summary>
  /// Returns a fraction measured from whichever end the angle is nearer. With 0, 30, 60, 90, angle
  /// 15 gives 15 / (30 - 0) = 0.5, and angle 80 gives (90 - 80) / (90 - 60) ≈ 0.33.
  /// </summary>
  public double GetRelativePosition(double angle)
  {
    double fromStart = Math.Abs((angle - (double) this.startAngle) % 360.0);
    if (fromStart <= Math.Abs(((double) this.endAngle - angle) % 360.0))
      return (angle - (double) this.startAngle + 360.0) % 360.0 / (double) ((int) this.secondAngle - (int) this.startAngle);
    return ((double) this.endAngle - angle + 360.0) % 360.0 / (double) ((int) this.endAngle - (int) this.thirdAngle);
  }

  public void Write(ZenviNor.StreamContainer stream)
  {
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetStartAngle()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetSecondAngle()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetThirdAngle()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetEndAngle()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetReservedA()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetReservedB()));
    stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetReservedC()));
  }

  private void NormalizeAngles()
  {
    // Each check adds 360 at most once, in order, so a gap of more than 360 below the previous
    // angle is left in place.
    if ((int) this.secondAngle < (int) this.startAngle)
      this.secondAngle += (short) 360;
    if ((int) this.thirdAngle < (int) this.secondAngle)
      this.thirdAngle += (short) 360;
    if ((int) this.endAngle < (int) this.thirdAngle)
      this.endAngle += (short) 360;
  }
}
