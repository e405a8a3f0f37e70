/*
 * Wraps a byte array for reading, rejecting a null array at construction; the read position starts
 * at zero.
 */
using System;

internal sealed class ByteReader2
{
  private readonly byte[] m_buffer;
  private int m_position;

  public ByteReader2(byte[] buffer)
  {
    if (buffer == null)
      throw new ArgumentNullException(nameof (buffer));
    m_buffer = buffer;
  }
}
