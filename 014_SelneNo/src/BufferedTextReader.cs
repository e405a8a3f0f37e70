/*
 * Reads a whole TextReader into the buffer and length fields inherited from TextCursor, then
 * closes the reader. Each public constructor passes through to ReadAllText. Sizes that are zero or
 * negative fall back to the defaults. Reading happens in chunks, and the buffer doubles whenever
 * the next chunk might not fit.
 */
using System;
using System.IO;

internal class BufferedTextReader : TextCursor
{
    /// <summary>
	/// Default size of each read chunk.
	/// </summary>
	public static readonly int DefaultChunkSize = 1024;

    /// <summary>
	/// Default buffer size.
	/// </summary>
	public static readonly int DefaultInitialSize = 1024;

    /// <summary>
    /// Leaves buffer and length untouched, so a derived class can call the virtual ReadAllText
    /// itself.
    /// </summary>
    protected BufferedTextReader()
    {
    }
    public BufferedTextReader(TextReader reader) : this(reader, DefaultInitialSize, DefaultChunkSize)
    {
    }

    public BufferedTextReader(TextReader reader, int bufferSize) : this(reader, bufferSize, DefaultChunkSize)
    {
    }

    public BufferedTextReader(TextReader reader, int bufferSize, int expandReaderSize)
    {
        this.ReadAllText(reader, bufferSize, expandReaderSize);
    }

    public virtual void ReadAllText(TextReader reader, int bufferSize, int expandReaderSize)
    {
        if (reader == null)
        {
            // A null reader leaves buffer and length as they were, and nothing is closed.
            return;
        }

        if (bufferSize <= 0)
        {
            bufferSize = DefaultInitialSize;
        }

        if (expandReaderSize <= 0)
        {
            expandReaderSize = DefaultChunkSize;
        }

        // Initialize the capacity.
        try
        {
            this.buffer = new char[bufferSize];
            int read = 0;
            int total = 0;
            do
            {
                // Check the bufferSize
                while (total + expandReaderSize > this.buffer.Length)
                {
                    // The buffer keeps doubling until a full chunk fits past total. For example,
                    // with a 1024 buffer, total 1000 and chunk 1024, 2024 exceeds 1024, so the
                    // buffer grows to 2048.
                    var buffer = new char[this.buffer.Length*2];
                    Array.Copy(this.buffer, 0, buffer, 0, this.buffer.Length);
                    this.buffer = buffer;
                }

                // Read may return fewer characters than requested, and only a return of 0 ends the
                // loop, so total counts exactly what was delivered.
                read = reader.Read(this.buffer, total, expandReaderSize);
                total += read;
            } while (read != 0);
			
            this.length = total;
        }
        finally
        {
            // Runs even if allocation or Read throws, so the reader is closed after any attempt to
            // read.
            reader.Close();
        }
    }
}
