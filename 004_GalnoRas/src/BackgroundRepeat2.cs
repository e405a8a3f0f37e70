/*
 * Represents a background-repeat setting as a single byte, so copying and comparing it costs no
 * more than a byte. The preset fields are built in two ways: through Create from a pair of
 * BackgroundRepeatStyle values, or directly from a raw byte. Equality and hashing look only at
 * that byte.
 */
using System;
using System.Diagnostics;

#nullable disable
internal partial struct BackgroundRepeat2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BackgroundRepeat2>
{
  public const string Name = "background-repeat";
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte value;

  private BackgroundRepeat2(byte value) => this.value = value;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 Repeat = new BackgroundRepeat2((byte) 0);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 RepeatX = BackgroundRepeat2.Create(BackgroundRepeat2.BackgroundRepeatStyle.Repeat, BackgroundRepeat2.BackgroundRepeatStyle.NoRepeat);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 RepeatY = BackgroundRepeat2.Create(BackgroundRepeat2.BackgroundRepeatStyle.NoRepeat, BackgroundRepeat2.BackgroundRepeatStyle.Repeat);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 NoRepeat = BackgroundRepeat2.Create(BackgroundRepeat2.BackgroundRepeatStyle.NoRepeat, BackgroundRepeat2.BackgroundRepeatStyle.NoRepeat);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 SpaceRepeat = new BackgroundRepeat2((byte) 16);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 RoundRepeat = new BackgroundRepeat2((byte) 32);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly BackgroundRepeat2 SpaceRound = new BackgroundRepeat2((byte) 48);

  public bool Equals(BackgroundRepeat2 other) => this.value == other.value;

  /// <summary>
  /// Null, or any object that is not a BackgroundRepeat2, gives false before the unboxing cast
  /// runs.
  /// </summary>
  public override bool Equals(object obj) => !ValueValidator.IsNull(obj) && obj is BackgroundRepeat2 && this.Equals((BackgroundRepeat2) obj);

  public override int GetHashCode() => this.value.GetHashCode();

  public static bool operator ==(BackgroundRepeat2 a, BackgroundRepeat2 b) => a.Equals(b);

  public static bool operator !=(BackgroundRepeat2 a, BackgroundRepeat2 b) => !a.Equals(b);

  public enum BackgroundRepeatStyle : byte
  {
    Repeat,
    Space,
    Round,
    NoRepeat,
  }
}
