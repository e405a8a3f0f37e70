/*
 * Abstract base for a chunk that holds a byte payload and a long position, both set once in the
 * constructor.
 */
using System;

#nullable disable

internal abstract class DataChunk3
{
  private byte[] payload;
  private long position;

  protected DataChunk3(long intLength, byte[] value)
  {
    // Rejects an empty payload before anything is stored.
    if (value.Length == 0)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923451437));
    this.SetPosition(intLength);
    this.SetPayload(value);
  }

  internal byte[] GetPayload() => this.payload;

  private void SetPayload(byte[] value) => this.payload = value;

  internal long GetPosition() => this.position;

  private void SetPosition(long value) => this.position = value;

  /// <summary>
  /// Returns false unless a subclass overrides it.
  /// </summary>
  internal virtual bool IsTerminated() => false;
}
