/// <summary>
/// Stores a stroke width and a dashed flag, each with a plain getter and setter, on top of
/// ByteBufferBase.
/// </summary>
sealed class StrokeOptions : ByteBufferBase
{
 float strokeWidth;
 bool isDashed;

 public float GetStrokeWidth()
 {
  return strokeWidth;
 }

 public void SetStrokeWidth(float value)
 {
  strokeWidth = value;
 }

 public bool GetIsDashed()
 {
  return isDashed;
 }

 public void SetIsDashed(bool value)
 {
  isDashed = value;
 }
}
