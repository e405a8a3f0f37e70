using System;

/// <summary>
/// Provides a mechanism for storing fragments in memory.
/// </summary>
internal sealed class BufferedBytes : ICipherParameters
{
   readonly ICipherParameters inner;
   readonly byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedBytes"/> class with the specified data.
    /// </summary>
    /// <param name="inputStream"> The underlying storage for the <see cref="BufferedBytes"/>.</param>
    /// <param name="buffer"> An array used to Initialize the fragment.</param>
    public BufferedBytes(ICipherParameters inputStream, byte[] buffer)
    {
        if (buffer == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077778676));
        inner = inputStream;
        // Cloned so later changes to the caller's array do not reach this object.
        data = (byte[]) buffer.Clone();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedBytes"/> class with the specified data.
    /// </summary>
    /// <param name="inputStream"> The underlying storage for the <see cref="BufferedBytes"/>.</param>
    /// <param name="buffer"> An array used to Initialize the fragment.</param>
    public BufferedBytes(ICipherParameters inputStream, byte[] buffer, int index, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077778631));
        inner = inputStream;
        // Copies only the given range; a range outside the buffer makes Array.Copy throw.
        data = new byte[count];
        Array.Copy(buffer, index, data, 0, count);        
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedBytes"/> class with the specified size.
    /// </summary>
    /// <param name="inputStream">The underlying storage for the <see cref="BufferedBytes"/>.</param>
    /// <param name="size">The size of the fragment.</param>
    /// <remarks>The values of the fragments are set to 0.</remarks>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="size"/> is negative.</exception>
    BufferedBytes(ICipherParameters inputStream, int size)
    {
        if (size < 0)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077778634));
        inner = inputStream;
        data = new byte[size];
    }

    /// <summary>
    /// Wraps the given parameters together with the given buffer, if there is one.
    /// </summary>
    /// <param name="inputStream">The underlying storage.</param>
    /// <param name="buffer">The buffer to wrap with.</param>
    /// <returns>The wrapped parameters, or <paramref name="inputStream"/> if <paramref name="buffer"/> is null.</returns>
    internal static ICipherParameters Wrap(ICipherParameters inputStream, byte[] buffer)
    {
        // A null buffer returns the parameters unwrapped, and the wrapper is a ByteWrapper2, not
        // this type.
        if (buffer != null)
        {
            var stream = new ByteWrapper2(inputStream, buffer);
            return stream;
        }
        return inputStream;
    }

    /// <summary>
    /// Copies bytes from current stream into the specified array.
    /// </summary>
    /// <param name="buffer">The buffer to store these bytes into.</param>
    /// <param name="index">An index into the data stored against this marker.</param>
    /// <param name="count">The amount of data to read.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="count"/> is not equal to the count of the fragment data.</exception>
    public void CopyTo(byte[] buffer, int index, int count)
    {
        // The count must equal the stored length exactly; partial copies are refused.
        if (data.Length != count)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077778653));
        Array.Copy(data, 0, buffer, index, count);
    }

    /// <summary>
    /// Reads the bytes of data stored in the object.
    /// </summary>
    /// <returns>The bytes stored in the object.</returns>
    public byte[] ToArray()
    {
        // A copy is returned so callers cannot change the stored bytes.
        var buffer = (byte[]) data.Clone();
        return buffer;
    }

    /// <summary>
    /// Gets the length of the fragment.
    /// </summary>
    /// <returns>The length of the fragment.</returns>
    public int Length()
    {
        return data.Length;
    }

    /// <summary>
    /// Gets the underlying stream.
    /// </summary>
    /// <returns>The underlying stream.</returns>
    public ICipherParameters Inner()
    {
        return inner;
    }
}
