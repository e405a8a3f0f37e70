/*
 * Base for holders that compare by payload. Two holders are equal when they have the same runtime
 * type and equal DrawingState2 payloads, and the hash code follows the payload.
 */
using System;

internal abstract class PayloadHolderBase : IEquatableValue
{
  internal DrawingState2 Payload;

  public abstract object GetValue();

  public PayloadHolderBase() => this.InitializePayload();

  private void InitializePayload() => this.Payload = new DrawingState2();

  public virtual DrawingState2 GetPayload() => this.Payload;

  public virtual void SetPayload(DrawingState2 a) => this.Payload = a;

  public override bool Equals(object a)
  {
    if ((object) this == a)
      return true;
    if (a == null || this.GetType() != a.GetType())
      return false;
    PayloadHolderBase other = (PayloadHolderBase) a;
    // The payload starts non-null, but SetPayload can clear it, and two null payloads count as
    // equal.
    if (this.Payload == null)
    {
      if (other.Payload != null)
        return false;
    }
    else if (!this.Payload.Equals((object) other.Payload))
      return false;
    return true;
  }

  public override int GetHashCode() => this.Payload == null ? 0 : this.Payload.GetHashCode();
}
