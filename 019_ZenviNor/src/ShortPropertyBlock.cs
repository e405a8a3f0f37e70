/// <summary>
/// Exposes four 16-bit values of the underlying SampleBuffer2 as getter and setter pairs, passing
/// 0, 1, 2 and 3 in order to ReadShortAt and WriteShortAt.
/// </summary>
[StringValue] internal sealed class ShortPropertyBlock : SampleBuffer2
{
 public short GetFirstShort()
 {
  return this.ReadShortAt(0);
 }
 public void SetFirstShort(short value)
 {
  this.WriteShortAt(0, value);
 }
 public short GetSecondShort()
 {
  return this.ReadShortAt(1);
 }
 public void SetSecondShort(short value)
 {
  this.WriteShortAt(1, value);
 }
 public short GetThirdShort()
 {
  return this.ReadShortAt(2);
 }
 public void SetThirdShort(short value)
 {
  this.WriteShortAt(2, value);
 }
 public short GetFourthShort()
 {
  return this.ReadShortAt(3);
 }
 public void SetFourthShort(short value)
 {
  this.WriteShortAt(3, value);
 }
}
