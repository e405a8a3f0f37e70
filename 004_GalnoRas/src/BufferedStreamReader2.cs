using System;
using System.IO;

/// <summary>
/// The class is a wrapper above stream with fast access to binary type of data
/// </summary>
internal sealed class BufferedStreamReader2
{
    /// <summary>
    /// Exactly one of stream and reader is set, depending on the constructor used. EnsureBytes
    /// reads from the stream when it is set and from the reader otherwise.
    /// </summary>
    private readonly Stream stream;
    private readonly BinaryReader reader;

    private byte[] binaryData;

    /// <summary>
    /// Zero means no limit on the buffer size.
    /// </summary>
    private int maxSize;
    /// <summary>
    /// Number of bytes loaded so far, always counted from index 0 of the buffer. ReadBytes and
    /// GetByteAt address this range from its start. After ReadBytes(4), a call to ReadBytes(6)
    /// loads only 2 new bytes and returns all 6. GetByteAt(1) returns the first byte, and
    /// GetByteAt(0) is rejected.
    /// </summary>
    private int dataSize;

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedStreamReader2"/> class.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="initialSize">
    /// The initial size.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// </exception>
    /// <exception cref="ArgumentException">
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    internal BufferedStreamReader2(Stream source, int initialSize)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }

        if (!source.CanRead)
        {
            throw new ArgumentException("Stream should be readable", "source");
        }

        // Requires at least two unread bytes. With Length 10, a position of 9 or more throws.
        if (source.Position >= source.Length - 1)
        {
            throw new ArgumentException("Stream position points to the last byte", "source");
        }

        if (initialSize < 1)
        {
            throw new ArgumentOutOfRangeException("initialSize");
        }

        // Open stream with reader
        this.stream = source;

        // Allocate buffer
        this.binaryData = new byte[initialSize];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedStreamReader2"/> class.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="initialSize">
    /// The initial size.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    internal BufferedStreamReader2(BinaryReader source, int initialSize)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }

        if (initialSize < 1)
        {
            throw new ArgumentOutOfRangeException("initialSize");
        }

        // Open stream with reader
        this.reader = source;

        // Allocate buffer
        this.binaryData = new byte[initialSize];
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets restriction on size of buffer (0 means unlimited)
    /// </summary>
    internal int GetMaxSize()
    {
        return this.maxSize;
    }

    /// <summary>
    /// Sets restriction on size of buffer (set 0 to unlimited)
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    /// <exception cref="ArgumentException"></exception>
    internal void SetMaxSize(int value)
    {
        // Validate parameter
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException("value");
        }

        // Unlimited
        if (value == 0)
        {
            this.maxSize = value;
            return;
        }

        // Validate restriction size
        if (value < this.GetFilledLength())
        {
            throw new ArgumentException(
                string.Format(
                    "Cannot set max size = {0} because buffer already holds {1} bytes", value.ToString(), this.GetFilledLength().ToString()),
                "value");
        }

        // Shrink allocated buffer if needed
        if (value < this.binaryData.Length)
        {
            // Only capacity shrinks here. Loaded bytes are kept because the check above ensures
            // value is not below the filled length.
            Array.Resize(ref this.binaryData, value);
        }

        // Store restriction
        this.maxSize = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Request grab specific number of bytes (grab the data only that wasn't grabbed or grabbed but rolled back already)
    /// </summary>
    /// <param name="bytesToGrab">
    /// Number of bytes to grab
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    /// <exception cref="InternalBufferOverflowException">
    /// </exception>
    /// <exception cref="EndOfStreamException">
    /// </exception>
    /// <returns>
    /// Returns TRUE if new data was loaded or FALSE if already loaded
    /// </returns>
    internal bool EnsureBytes(int bytesToGrab)
    {
        // Crop input parameters
        if (bytesToGrab < 0)
        {
            throw new ArgumentOutOfRangeException("bytesToGrab");
        }

        // Nothing to grab?
        if (bytesToGrab <= this.GetFilledLength())
        {
            // Buffer has already the requested amount of data
            return false;
        }

        // Check restriction
        if (this.maxSize > 0 && bytesToGrab > this.maxSize)
        {
            // The limit applies to the total requested, counted from the first byte, not to the
            // new bytes only.
            throw new InternalBufferOverflowException(
                string.Format(
                    "Number of requested bytes to grab ({0}) exceeds the max size of buffer ({1})", bytesToGrab, this.maxSize));
        }

        // Resize binary buffer if needed
        if (this.binaryData.Length < bytesToGrab)
        {
            // The buffer grows to exactly the requested size, with no extra room.
            Array.Resize(ref this.binaryData, bytesToGrab);
        }

        // Load new data
        for (int i = this.GetFilledLength(); i < bytesToGrab; ++i)
        {
            // Bytes below the filled length are never read again. Each pass reads one byte at the
            // next index.
            if (this.stream != null)
            {
                // Read from file stream
                int newByte = this.stream.ReadByte();
                // Stream.ReadByte signals end of input with -1 rather than an exception.
                if (newByte == -1)
                {
                    throw new EndOfStreamException("Cannot read byte from source - end was reached");
                }

                byte b = (byte)newByte;
                this.binaryData[i] = b;
            }
            else
            {
                // Read from binary reader
                byte b = this.reader.ReadByte();
                // BinaryReader.ReadByte throws EndOfStreamException itself when the input is
                // exhausted.
                this.binaryData[i] = b;
            }
        }

        // Mark data as "grabbed"
        this.SetDataSize(bytesToGrab);

        // New data was loaded
        return true;
    }

    /// <summary>
    /// Request grab specific number of bytes and return grabbed data
    /// </summary>
    /// <param name="bytesToGrab"></param>
    /// <returns>Returns new array that holds only grabbed data</returns>
    internal byte[] ReadBytes(int bytesToGrab)
    {
        // Request grab data to internal buffer
        this.EnsureBytes(bytesToGrab);

        // Initialize new buffer
        byte[] newBuffer = new byte[bytesToGrab];

        // Copy grabbed data ONLY!
        Array.Copy(this.binaryData, 0, newBuffer, 0, bytesToGrab);

        // Return new buffer that holds ONLY grabbed data
        return newBuffer;
    }

    /// <summary>
    /// Grab only a little part of the data
    /// </summary>
    /// <param name="bytesToRead">
    /// Number of bytes to read (range the region)
    /// </param>
    /// <param name="bytesToSkip">
    /// Number of bytes to skip from the beginning of the requested data
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    /// <returns>
    /// Returns new array with requested data
    /// </returns>
    internal byte[] ReadBytesSkipping(int bytesToRead, int bytesToSkip)
    {
        // Validate input parameters
        if (bytesToSkip < 0)
        {
            // Cannot
            throw new ArgumentOutOfRangeException("bytesToSkip");
        }

        // Check parameter
        if (bytesToRead < 0)
        {
            throw new ArgumentOutOfRangeException("bytesToRead");
        }

        // Nothing to return
        if (bytesToRead == 0)
        {
            // A zero-length read returns at once and loads nothing, whatever bytesToSkip is.
            return new byte[0];
        }

        // Check restriction
        if (this.maxSize > 0 && ((bytesToRead + bytesToSkip) > this.maxSize))
        {
            // Example: bytesToRead 3 with bytesToSkip 2 loads 5 bytes and returns buffer indexes 2
            // to 4.
            throw new InternalBufferOverflowException(
                string.Format(
                    "Number of requested bytes with number ({0}) exceeds the max size of buffer ({1})",
                    (bytesToRead + bytesToSkip),
                    this.maxSize));
        }

        // Grab requested portion of data
        this.EnsureBytes(bytesToRead + bytesToSkip);

        // Prepare buffer for requested data
        byte[] result = new byte[bytesToRead];

        // Copy requested data
        Array.Copy(this.binaryData, bytesToSkip, result, 0, bytesToRead);

        // Return new buffer that holds ONLY grabbed data
        return result;
    }

    /// <summary>
    /// Grab a byte from specific offset of stream.
    /// </summary>
    /// <param name="number">Offset where the data is placed.</param>
    /// <returns>Returns the requested byte.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    internal byte GetByteAt(int number)
    {
        // Validate input parameters
        if (number <= 0)
        {
            // Cannot
            throw new ArgumentOutOfRangeException("number");
        }

        // Grab requested portion of data
        this.EnsureBytes(number);

        // Return requested data
        return this.binaryData[number - 1];
    }

    #endregion

    #region Private

    /// <summary>
    /// Gets number of grabbed bytes
    /// </summary>
    /// <value>The size of the data.</value>
    internal int GetFilledLength()
    {
        return this.dataSize;
    }

    /// <summary>
    /// Set actual data size. (Mark data as grabbed)
    /// </summary>
    /// <param name="value"></param>
    private void SetDataSize(int value)
    {
        this.dataSize = value;
    }

    /// <summary>
    /// Get the actual size of an allocated buffer
    /// </summary>
    /// <returns></returns>
    internal int GetCapacity()
    {
        // This can exceed the filled length after growth, or after a shrink that keeps loaded
        // bytes.
        return this.binaryData.Length;
    }

    #endregion
}
