/*
 * Value type for the CSS visibility property, storing one of six keywords as a byte from 0 to 5
 * and exposing one shared static instance per keyword. Revision turns the byte back into its
 * keyword, and both Serialize overloads write it as a visibility declaration. TryFromKeyword
 * parses text into a value. The default struct value has byte 0 and therefore equals Visible.
 */
using System;
using System.Diagnostics;
using System.IO;

#nullable enable
internal struct Visibility : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<Visibility>
{
  public const string Name = "visibility";
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte value;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Visible = new Visibility((byte) 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Hidden = new Visibility((byte) 1);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Collapse = new Visibility((byte) 2);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Inherit = new Visibility((byte) 3);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Initial = new Visibility((byte) 4);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Visibility Unset = new Visibility((byte) 5);

  private Visibility(byte value) => this.value = value;

  public string Version => Name;

  public bool IsDeprecated => true;

  public ValueKind Origin => ValueKind.Keyword;

  /// <summary>
  /// True only for Visible.
  /// </summary>
  public bool HashKey => this.value == (byte) 0;

  /// <summary>
  /// True for inherit, initial and unset (bytes 3 to 5), and false for the three concrete keywords.
  /// </summary>
  public bool IsStable => this.value >= (byte) 3 && this.value <= (byte) 5;

  public string Revision
  {
    get
    {
      switch (this.value)
      {
        case 0:
          return "visible";
        case 1:
          return "hidden";
        case 2:
          return "collapse";
        case 3:
          return "inherit";
        case 4:
          return "initial";
        case 5:
          return "unset";
        default:
          // Guards against a byte outside the range 0 to 5.
          throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this.value));
      }
    }
  }

  public string Serialize(FormatOptions options)
  {
    return CssWriter.WriteDeclaration(Name, this.Revision, options);
  }

  public void Serialize(FormatOptions options, TextWriter writer)
  {
    CssWriter.WriteDeclaration(Name, this.Revision, options, writer);
  }

  public bool Equals(Visibility other) => this.value == other.value;

  /// <summary>
  /// Routes through Equals(object), so only a boxed Visibility holding the same byte compares
  /// equal; any other IVersionedItem gives false.
  /// </summary>
  bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals((object) other);

  public override bool Equals(object obj) => obj != null && obj is Visibility && this.Equals((Visibility) obj);

  /// <summary>
  /// Hashes only the byte, which keeps it consistent with Equals.
  /// </summary>
  public override int GetHashCode() => this.value.GetHashCode();

  public static bool operator ==(Visibility left, Visibility right) => left.Equals(right);

  public static bool operator !=(Visibility left, Visibility right) => !left.Equals(right);

  /// <summary>
  /// The comparison ignores case and recognises only visible, hidden and collapse. Inherit,
  /// initial, unset, null or any other text yields null.
  /// </summary>
  public static Visibility? TryFromKeyword(string keyword)
  {
    if (string.Equals("visible", keyword, StringComparison.OrdinalIgnoreCase))
      return new Visibility?(Visibility.Visible);
    if (string.Equals("hidden", keyword, StringComparison.OrdinalIgnoreCase))
      return new Visibility?(Visibility.Hidden);
    return string.Equals("collapse", keyword, StringComparison.OrdinalIgnoreCase) ? new Visibility?(Visibility.Collapse) : new Visibility?();
  }
}
