/*
 * Wraps another keystream generator and serves its output through a fixed-size window: the inner
 * generator fills the whole window at once, and bytes are handed out from its end toward its
 * start. Reseeding through either mix method empties the window, so the next request refills it
 * from the reseeded generator. Every state change happens under a lock on the instance.
 */
using System;

internal sealed class WindowedGenerator : IBufferWriter4
{
    private readonly IBufferWriter4 generator;

    private byte[] window;
    private int position = 0;

    /// <summary>
    /// Creates a cyclic generator, wrapping the given generator.
    /// </summary>
    /// <param name="generator">The generator to be wrapped.</param>
    /// <param name="windowSize">The size of the buffer to be used.</param>
    public WindowedGenerator(IBufferWriter4 generator, int windowSize)
    {
        if (generator == null)
            throw new ArgumentNullException(nameof(generator));
        if (windowSize < 2)
            throw new ArgumentException("Window size must be at least 2", nameof(windowSize));

        this.generator = generator;
        this.window = new byte[windowSize];
    }

    public void MixKey(byte[] key)
    {
        lock (this)
        {
            // Resetting the position discards any unread bytes left over from the old key.
            this.position = 0;
            this.generator.MixKey(key);
        }
    }

    public void MixKeyInt(long seed)
    {
        lock (this)
        {
            this.position = 0;
            this.generator.MixKeyInt(seed);
        }
    }

    public void FillKeystream(byte[] bytes)
    {
        NextBytes(bytes, 0, bytes.Length);
    }

    public void GenerateKeystream(byte[] bytes, int start, int len)
    {
        NextBytes(bytes, start, len);
    }

    private void NextBytes(byte[] bytes, int start, int len)
    {
        lock (this)
        {
            for (var i = 0; i < len; ++i)
            {
                // Refill only when the window is used up; e.g. with size 4, a 6-byte request takes
                // window[3], [2], [1], [0], refills, then takes [3] and [2] of the new window.
                if (this.position < 1)
                {
                    this.generator.GenerateKeystream(this.window, 0, this.window.Length);
                    this.position = this.window.Length;
                }
                bytes[start + i] = this.window[--this.position];
            }
        }
    }
}
