/*
 * Represents an immutable value made of five strings plus the kind and flags passed to
 * EquatableBase. Equality needs the base comparison to succeed and all five parts to match by
 * ordinal string comparison, where two null parts count as equal. Both untyped Equals overrides
 * narrow to ComposedKey and go through the typed overload.
 */
using System;
using System.Diagnostics;

internal sealed class ComposedKey : EquatableBase, IEquatable<ComposedKey>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string part1;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string part2;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string part3;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string part4;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string part5;

  public ComposedKey(string part1, string part2, string part3, string part4, string part5)
    : this(part1, part2, part3, part4, part5, ValueFlags.None)
  {
  }

  public ComposedKey(
    string part1,
    string part2,
    string part3,
    string part4,
    string part5,
    ValueFlags flags)
    : base(ValueKind2.ComposedKey, flags)
  {
    this.part1 = part1;
    this.part2 = part2;
    this.part3 = part3;
    this.part4 = part4;
    this.part5 = part5;
  }

  public string GetPart1()
  {
    return this.part1;
  }

  public string GetPart2()
  {
    return this.part2;
  }

  public string GetPart3()
  {
    return this.part3;
  }

  public string GetPart4()
  {
    return this.part4;
  }

  public string GetPart5()
  {
    return this.part5;
  }

  public override bool Equals(EquatableBase other)
  {
    ComposedKey key = other as ComposedKey;
    return key != null && this.Equals(key);
  }

  public bool Equals(ComposedKey other)
  {
    if (other == null)
      return false;
    if ((object) this == (object) other)
      return true;
    // Reference equality short-circuits the check; otherwise the comparisons run in order and the
    // first mismatch ends it.
    return base.Equals((EquatableBase) other) && string.Equals(this.GetPart1(), other.GetPart1()) && string.Equals(this.GetPart2(), other.GetPart2()) && string.Equals(this.GetPart3(), other.GetPart3()) && string.Equals(this.GetPart4(), other.GetPart4()) && string.Equals(this.GetPart5(), other.GetPart5());
  }

  public override bool Equals(object other)
  {
    ComposedKey key = other as ComposedKey;
    return key != null && this.Equals(key);
  }

  public override int GetHashCode()
  {
    // The hash covers the kind and the five parts but not the flags, so keys differing only in
    // flags hash alike.
    return HashHelper.Combine<ValueKind2, string, string, string, string, string>(this.GetKind(), this.GetPart1(), this.GetPart2(), this.GetPart3(), this.GetPart4(), this.GetPart5());
  }
}
