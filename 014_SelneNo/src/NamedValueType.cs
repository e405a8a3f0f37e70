/*
 * Wraps a name as a value with fixed code 22: GetStringValue returns the raw name, ToDisplayString
 * surrounds it with two decoded strings, and AssignText always throws CodedException 15.
 */
using System.Runtime.CompilerServices;

internal sealed class NamedValueType : UnsupportedDataReader
{
  private string name;

  public NamedValueType(string name)
    : base(22)
  {
    this.name = name;
  }

  [SpecialName]
  public override string ToDisplayString() => StringDecoder.DecodeString(312678130) + this.name + StringDecoder.DecodeString(312689988);

  [SpecialName]
  public override void AssignText(string text)
  {
    throw new CodedException((ushort) 15);
  }

  public override string GetStringValue() => this.name;

  protected override bool IsEquivalentTo(ValueBase other)
  {
    if (!(other is NamedValueType named))
      return false;
    // Names are compared with string.Equals, which is ordinal and case-sensitive.
    return this == named || this.GetCode().Equals(named.GetCode()) && this.name.Equals(named.name);
  }
}
