/*
 * Holds a rectangle as position, size and two skew values, with cloning and equality built on
 * CloneableBase and its drawing state.
 */
using System;

internal sealed class Frame : CloneableBase
{
  private float x;
  private float y;
  private float width;
  private float height;
  private float skewX;
  private float skewY;

  public Frame(float i, float j, float h, float v)
  {
    this.x = i;
    this.y = j;
    this.width = h;
    this.height = v;
  }

  public float GetX() => this.x;

  public void SetX(float value) => this.x = value;

  public float GetY() => this.y;

  public void SetY(float value) => this.y = value;

  public float GetWidth() => this.width;

  public void SetWidth(float value) => this.width = value;

  public float GetHeight() => this.height;

  public void SetHeight(float value) => this.height = value;

  public float GetSkewX() => this.skewX;

  public void SetSkewX(float value) => this.skewX = value;

  public float GetSkewY() => this.skewY;

  public void SetSkewY(float value) => this.skewY = value;

  public override object Clone()
  {
    // The copy is built from position and size, then given its own clone of the drawing state
    // instead of the same reference.
    Frame copy = new Frame(this.x, this.y, this.width, this.height);
    copy.SetState((DrawingState2) this.GetState().Clone());
    return copy;
  }

  public override bool Equals(object obj)
  {
    if (this == obj)
      return true;
    // Equality first requires base equality and an identical runtime type, so a Frame never equals
    // an instance of another type even if the base comparison passes.
    if (!base.Equals(obj))
      return false;
    if (this.GetType() != obj.GetType())
      return false;
    Frame other = (Frame) obj;
    return (int) BitConverter.Int64BitsToDouble((long) this.y) == (int) BitConverter.Int64BitsToDouble((long) other.y) && (int) BitConverter.Int64BitsToDouble((long) this.height) == (int) BitConverter.Int64BitsToDouble((long) other.height) && (int) BitConverter.Int64BitsToDouble((long) this.x) == (int) BitConverter.Int64BitsToDouble((long) other.x) && (int) BitConverter.Int64BitsToDouble((long) this.width) == (int) BitConverter.Int64BitsToDouble((long) other.width) && BitConverter.Int64BitsToDouble((long) this.skewX) == BitConverter.Int64BitsToDouble((long) other.skewX) && BitConverter.Int64BitsToDouble((long) this.skewY) == BitConverter.Int64BitsToDouble((long) other.skewY);
  }

  public override int GetHashCode()
  {
    // Hashing uses only the base state, so frames that differ only in their own fields can share a
    // hash.
    return base.GetHashCode();
  }
}
