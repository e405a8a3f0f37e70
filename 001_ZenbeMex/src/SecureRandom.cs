using System;
using System.Security.Cryptography;

/// <summary>
	/// Provides an adapter for an <see cref="T:System.Security.Cryptography.RandomNumberGenerator" /> that uses the wrapped generator to produce random numbers.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	internal sealed class SecureRandom : IRandomSource, IDisposable
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private readonly System.Security.Cryptography.RandomNumberGenerator generator;

	    /// <summary>Initializes a new instance of the <see cref="T:SecureRandom" /> class.</summary>
	    public SecureRandom()
	        : this(System.Security.Cryptography.RandomNumberGenerator.Create())
	    {
	    }

	    /// <summary>Initializes a new instance of the <see cref="T:SecureRandom" /> class.</summary>
	    /// <param name="generator">The random number generator to wrap.</param>
	    public SecureRandom(System.Security.Cryptography.RandomNumberGenerator generator)
	    {
	        // A null generator is rejected here, so later calls need no null check.
	        this.generator = generator ?? throw new ArgumentNullException(StringTable.cgza(1246145662));
	    }

	    public void WriteBytes(byte[] data)
	    {
	    }

	    public void WriteLong(long value)
	    {
	    }

	    /// <summary>
	    /// Fills an array of bytes with a cryptographically strong random sequence of values.
	    /// </summary>
	    /// <param name="data">The array to fill with cryptographically strong random bytes.</param>
	    public void FillBytes(byte[] data)
	    {
	        this.generator.GetBytes(data);
	    }

	    /// <summary>
	    /// Fills an array of bytes with a cryptographically strong random sequence of values.
	    /// </summary>
	    /// <param name="data">The array to fill with cryptographically strong random bytes.</param>
	    /// <param name="offset">The number of positions in the buffer at which to start filling.</param>
	    /// <param name="length">The number of random bytes to fill.</param>
	    public void WriteBytesRange(byte[] data, int offset, int length)
	    {
	        if (offset < 0)
	        {
	            throw new ArgumentException(StringTable.cgza(1246145643), StringTable.cgza(1246145613));
	        }

	        // Written as a subtraction so offset + length is never computed and cannot overflow.
	        // With 10 bytes and length 4, offset may be 0 to 6.
	        if (offset > data.Length - length)
	        {
	            throw new ArgumentException(StringTable.cgza(1246145594));
	        }

	        // A request for the whole array is filled in place, with no temporary buffer.
	        if (data.Length == length && offset == 0)
	        {
	            this.FillBytes(data);
	            return;
	        }

	        // Filling a separate buffer keeps bytes outside data[offset, offset + length)
	        // unchanged.
	        var buffer = new byte[length];
	        this.FillBytes(buffer);
	        buffer.CopyTo(data, offset);
	    }

	    /// <summary>Releases all resources used by this <see cref="T:SecureRandom" />.</summary>
	    public void Dispose()
	    {
	        // Also disposes a generator passed in by the caller, so this instance owns it from
	        // construction on.
	        this.generator.Dispose();
	        System.GC.SuppressFinalize(this);
	    }
	}
