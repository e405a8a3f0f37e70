using System;

/// <summary>
/// Immutable copy of a block of bytes.
/// </summary>
internal sealed class ByteSegment : ByteSource
{
  /// <summary>
  /// Data block.
  /// </summary>
  private readonly byte[] data;

  /// <summary>Initializes a new instance of the <see cref="ByteSegment"/> class. </summary>
  /// <param name="data">Block of data.</param>
  /// <exception cref="ArgumentNullException">data is null</exception>
  public ByteSegment(byte[] data)
  {
    if (data == null)
    {
      throw new ArgumentNullException("data");
    }

    // The array is cloned so later changes by the caller do not reach this segment.
    this.data = (byte[])data.Clone();
  }

  /// <summary>Initializes a new instance of the <see cref="ByteSegment"/> class. </summary>
  /// <param name="data">Block of data.</param>
  /// <param name="start">Start index in data.</param>
  /// <param name="length">Size.</param>
  /// <exception cref="ArgumentNullException">data is null</exception>
  /// <exception cref="ArgumentOutOfRangeException">One of the following conditions is true: start is less than zero or greater than the length of data.
  /// length is less than zero or start + length is greater than the length of data.
  /// </exception>
  public ByteSegment(byte[] data, int start, int length)
  {
    if (data == null)
    {
      throw new ArgumentNullException("data");
    }

    if (start < 0 || start > data.Length)
    {
      throw new ArgumentOutOfRangeException("start");
    }

    // start + length is compared against the length; a start equal to the length is allowed only
    // with length zero.
    if (length < 0 || start + length > data.Length)
    {
      throw new ArgumentOutOfRangeException("length");
    }

    this.data = new byte[length];
    Array.Copy(data, start, this.data, 0, length);
  }

  /// <summary>
  /// Returns copy of internal block of data.
  /// </summary>
  /// <returns>Data.</returns>
  public byte[] ToArray()
  {
    // A fresh copy is returned each time, so callers cannot change the stored bytes.
    return (byte[])this.data.Clone();
  }
}
