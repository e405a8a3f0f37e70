/*
 * Wraps a float array as a key of kind KeyKind.FloatArray with an optional chunk tag. Equality
 * against an object or a KeyBase succeeds only for another FloatVector4, and then defers to the
 * typed Equals.
 */
using System;
using System.Diagnostics;

#nullable disable
internal sealed partial class FloatVector4 : KeyBase, IEquatable<FloatVector4>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly float[] components;

  /// <summary>
  /// The untagged form uses ChunkTag.None.
  /// </summary>
  public FloatVector4(float[] components)
    : this(components, ChunkTag.None)
  {
  }

  public FloatVector4(float[] components, ChunkTag tag)
    : base(KeyKind.FloatArray, tag)
  {
    this.components = components ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863672));
  }

  /// <summary>
  /// Returns the stored array itself, not a copy, so changes made through it are seen by this key.
  /// </summary>
  public float[] GetComponents() => this.components;

  public override bool Equals(KeyBase other) => other is FloatVector4 vector && this.Equals(vector);

  public override bool Equals(object obj) => obj is FloatVector4 vector && this.Equals(vector);

  public override int GetHashCode() => HashCombiner3.Combine<KeyKind, float[]>(this.GetKey(), this.GetComponents());
}
