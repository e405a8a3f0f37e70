/*
 * Immutable holder of an enabled flag and two BitBuffers; both buffers are required non-null at
 * construction.
 */
using System;

internal sealed class SourcePair
{
  private readonly bool enabled;
  private readonly BitBuffer primary;
  private readonly BitBuffer secondary;

  public SourcePair(bool enabled, BitBuffer primary, BitBuffer secondary)
  {
    // Each null buffer is reported with its own parameter name; the flag needs no check.
    if (primary == null)
      throw new ArgumentNullException(StringTable.Lookup(678437501));
    if (secondary == null)
      throw new ArgumentNullException(StringTable.Lookup(678437455));
    this.enabled = enabled;
    this.primary = primary;
    this.secondary = secondary;
  }

  public bool IsEnabled() => this.enabled;

  public BitBuffer GetPrimary() => this.primary;

  public BitBuffer GetSecondary() => this.secondary;
}
