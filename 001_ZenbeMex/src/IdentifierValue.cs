/*
 * A KeyBase of kind Sid that carries a required identifier string and an optional ResourceKind.
 * Equality requires the same type, equal base fields and an exact ordinal match of the identifier.
 * The hash combines bofu() with the identifier.
 */
using System;
using System.Diagnostics;

internal sealed class IdentifierValue : KeyBase, IEquatable<IdentifierValue>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string identifier;

  public IdentifierValue(string identifier)
    : this(identifier, ResourceKind.None)
  {
  }

  public IdentifierValue(string identifier, ResourceKind kind)
    : base(KeyKind.Sid, kind)
  {
    this.identifier = identifier ?? throw new ArgumentNullException(StringTable.cgza(1246194579));
  }

  public string GetIdentifier()
  {
    return this.identifier;
  }

  public override bool Equals(KeyBase other)
  {
    return other is IdentifierValue value && this.Equals(value);
  }

  /// <summary>
  /// Same reference short-circuits to true; otherwise both the base comparison and an ordinal,
  /// case-sensitive string match must hold.
  /// </summary>
  public bool Equals(IdentifierValue other)
  {
    if (other == null)
      return false;
    if (this == other)
      return true;
    return base.Equals((KeyBase) other) && string.Equals(this.GetIdentifier(), other.GetIdentifier());
  }

  public override bool Equals(object other)
  {
    return other is IdentifierValue value && this.Equals(value);
  }

  public override int GetHashCode()
  {
    return HashHelper2.zti<KeyKind, string>(this.bofu(), this.GetIdentifier());
  }
}
