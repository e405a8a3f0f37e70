/*
 * Represents a box-shadow value that is either a list of shadows (kind 1) or one of four keyword
 * states held in shared static instances: none, inherit, initial and unset. Revision turns the
 * value into text, either the keyword or each shadow's text joined by ", ", and both Serialize
 * overloads pass that text with the property name to CssWriter.WriteDeclaration. Equality goes
 * through AreEqual: kinds must match and, for lists, the shadows must match pairwise in order.
 * GetHashCode uses only the kind and the list count, so equal values always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

#nullable disable
internal sealed class BoxShadowValue : IEquatable<BoxShadowValue>, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
{
  public const string Name = "box-shadow";
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly PointList<BoxShadow> shadows;

  /// <summary>
  /// Used only for the keyword singletons, which leaves the shadow list null.
  /// </summary>
  private BoxShadowValue(byte propertyType) => this.kind = propertyType;

  public BoxShadowValue(BoxShadow shadow)
  {
    this.kind = (byte) 1;
    this.shadows = new PointList<BoxShadow>(shadow);
  }

  public BoxShadowValue(IList<BoxShadow> shadows)
  {
    this.kind = (byte) 1;
    this.shadows = new PointList<BoxShadow>((IEnumerable<BoxShadow>) shadows);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BoxShadowValue None = new BoxShadowValue((byte) 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BoxShadowValue Inherit = new BoxShadowValue((byte) 2);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BoxShadowValue Initial = new BoxShadowValue((byte) 3);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BoxShadowValue Unset = new BoxShadowValue((byte) 4);

  public string Version => Name;

  public bool IsDeprecated => false;

  public ValueKind Origin => ValueKind.BoxShadow;

  /// <summary>
  /// True only for the none state (kind 0).
  /// </summary>
  public bool HashKey => this.kind == (byte) 0;

  /// <summary>
  /// True for inherit, initial and unset (kinds 2 to 4), and false for none and for shadow lists.
  /// </summary>
  public bool IsStable => this.kind >= (byte) 2 && this.kind <= (byte) 4;

  public PointList<BoxShadow> GetShadows()
  {
    // Keyword states have no list to return, so asking for one is an error rather than a null
    // result.
    if (this.kind != (byte) 1)
      throw new InvalidOperationException("Cannot return shadow list, as this instance is in another state (default or global)");
    return this.shadows;
  }

  public string Revision
  {
    get
    {
      switch (this.kind)
      {
        case 0:
          return "none";
        case 1:
          StringBuilder stringBuilder = StringBuilderPool2.Rent();
          // The first shadow is written without a separator and each later one gets ", " before
          // it, so shadows A and B give "A, B".
          stringBuilder.Append(this.shadows.GetFirst().ToString());
          int index = 1;
          while (index < this.shadows.Count)
          {
            stringBuilder.Append(", ");
            BoxShadow boxShadow = this.shadows[index];
            stringBuilder.Append(boxShadow.ToString());
            ++index;
          }
          // The pool's Return call also supplies the built text that is returned here.
          return StringBuilderPool2.Return(stringBuilder);
        case 2:
          return "inherit";
        case 3:
          return "initial";
        case 4:
          return "unset";
        default:
          throw new InvalidOperationException($"Unexpected value '{this.kind}' has occurred");
      }
    }
  }

  public string Serialize(FormatOptions options)
  {
    return CssWriter.WriteDeclaration(Name, this.Revision, options);
  }

  public void Serialize(FormatOptions options, System.IO.TextWriter writer)
  {
    CssWriter.WriteDeclaration(Name, this.Revision, options, writer);
  }

  private static bool AreEqual(BoxShadowValue first, BoxShadowValue second)
  {
    // Covers both nulls and the same singleton compared with itself.
    if ((object) first == (object) second)
      return true;
    // Different kinds are never equal, and a null on only one side is unequal.
    if ((object) second == null || (object) first == null || (int) first.kind != (int) second.kind)
      return false;
    // Keyword states carry no data, so a matching kind is enough.
    if (first.kind == (byte) 0 || first.kind == (byte) 2 || first.kind == (byte) 3 || first.kind == (byte) 4)
      return true;
    if (first.kind == (byte) 1)
    {
      if (first.shadows.Count != second.shadows.Count)
        return false;
      for (int index = 0; index < first.shadows.Count; ++index)
      {
        BoxShadow boxShadow1 = first.shadows[index];
        BoxShadow boxShadow2 = second.shadows[index];
        // Order matters: the list [A, B] does not equal [B, A].
        if (boxShadow1 != boxShadow2)
          return false;
      }
      return true;
    }
    throw new InvalidOperationException($"Unexpected value '{first.kind}' has occurred");
  }

  public bool Equals(BoxShadowValue other) => BoxShadowValue.AreEqual(this, other);

  /// <summary>
  /// Routes through Equals(object), so any item that is not a BoxShadowValue compares unequal.
  /// </summary>
  bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals((object) other);

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    // The cast gives null for other types, and AreEqual returns false when second is null.
    BoxShadowValue second = obj as BoxShadowValue;
    return BoxShadowValue.AreEqual(this, second);
  }

  /// <summary>
  /// A list of 3 shadows hashes to 1 * 397 ^ 3 = 398, and keyword instances hash to their kind.
  /// Lists of equal length collide, and AreEqual then tells them apart.
  /// </summary>
  public override int GetHashCode() => this.kind == (byte) 1 ? (int) this.kind * 397 ^ this.shadows.Count : (int) this.kind;

  public static bool operator ==(BoxShadowValue first, BoxShadowValue second)
  {
    return BoxShadowValue.AreEqual(first, second);
  }

  public static bool operator !=(BoxShadowValue first, BoxShadowValue second)
  {
    return !BoxShadowValue.AreEqual(first, second);
  }
}
