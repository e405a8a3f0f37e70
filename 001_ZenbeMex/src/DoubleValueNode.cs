/// <summary>
/// Layout node holding one double, reported as NodeKind6.Double; equality needs base equality and
/// then compares values through MathUtil.adye, and the hash XORs the base hash with the value's.
/// </summary>
internal sealed class DoubleValueNode : LayoutElement
{
  private double value;
  public DoubleValueNode()
  {
  }

  internal override NodeKind6 NodeType()
  {
    return NodeKind6.Double;
  }

  public override bool Equals(object obj)
  {
    if (!base.Equals(obj))
    {
      return false;
    }
    return MathUtil.adye(((DoubleValueNode) obj).Value(), Value());
  }

  public override int GetHashCode()
  {
    return base.GetHashCode () ^ Value().GetHashCode();
  }

  internal double Value()
  {
    return value;
  }

  internal void Value(double newValue)
  {
    value = newValue;
  }
}
