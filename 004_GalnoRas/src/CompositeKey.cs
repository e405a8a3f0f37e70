/// <summary>Represents a key composed of two objects.</summary>
internal sealed class CompositeKey
{
  private readonly object first;
  private readonly object second;

  /// <summary>Initializes a new instance of the <see cref="CompositeKey" /> class.</summary>
  /// <param name="left">The left.</param>
  /// <param name="right">The right.</param>
  public CompositeKey(object left, object right)
  {
    this.first = left;
    this.second = right;
  }

  /// <summary>
  /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
  /// </summary>
  /// <param name="other">The <see cref="T:System.Object" /> to compare with this instance.</param>
  /// <returns>
  /// <b>true</b> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <b>false</b>.
  /// </returns>
  public override bool Equals(object other)
  {
    if (other == null)
      return false;
    CompositeKey other1 = other as CompositeKey;
    return other1 != null && this.IsEqualTo(other1);
  }

  /// <summary>
  /// Determines whether the specified <see cref="CompositeKey" />, is equal to this instance.
  /// </summary>
  /// <param name="other">The <see cref="CompositeKey" /> to compare with this instance.</param>
  /// <returns>
  /// <b>true</b> if the specified <see cref="CompositeKey" /> is equal to this instance; otherwise, <b>false</b>.
  /// </returns>
  public bool IsEqualTo(CompositeKey other)
  {
    if (other == null)
      return false;
    // The == operator on object compares references. Two keys that hold equal but distinct strings
    // or boxed values are therefore not equal.
    return this.first == other.first && this.second == other.second;
  }

  /// <summary>Serves as a hash function for a particular type. </summary>
  /// <returns>
  ///   A hash code for the current <see cref="T:System.Object" />.
  /// </returns>
  public override int GetHashCode()
  {
    // Both parts must be non-null or this throws. XOR gives (a, b) and (b, a) the same hash, and a
    // key whose two parts are one object hashes to 0.
    return this.first.GetHashCode() ^ this.second.GetHashCode();
  }

  /// <summary>Gets the left.</summary>
  /// <returns>The left.</returns>
  public object First()
  {
    return this.first;
  }

  /// <summary>Gets the right.</summary>
  /// <returns>The right.</returns>
  public object Second()
  {
    return this.second;
  }
}
