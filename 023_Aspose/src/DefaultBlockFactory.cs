/// <summary>
/// Decodes entries into <see cref="UInt64ArrayValue" /> instances.
/// </summary>
internal sealed class DefaultBlockFactory : IEntryDecoder
{
  /// <summary>
  /// Creates a <see cref="UInt64ArrayValue" />.
  /// </summary>
  /// <param name="value">
  /// The value to decode.
  /// </param>
  /// <returns>
  /// The decoded entry.
  /// </returns>
  public IfdEntry Decode(ushort value)
  {
    // Every value is wrapped in a new UInt64ArrayValue.
    return new UInt64ArrayValue(value);
  }
}
