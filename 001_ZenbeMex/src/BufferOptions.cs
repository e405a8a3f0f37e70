/*
 * Holds immutable buffer settings: a byte provider, a buffer size and a keep-open flag. The
 * constructor uses -1 to mean the default of 4096 and rejects any other value below 1.
 */
using System;

internal sealed class BufferOptions
{
    /// <summary>
    /// Shared instance that has an empty provider, 4096 bytes and keep-open off.
    /// </summary>
    internal static readonly BufferOptions Default = new BufferOptions();
    private readonly int bufferSize;
    private readonly ItemProvider<byte> pool;
    private readonly bool keepOpen;
    public BufferOptions(ItemProvider<byte> l = null, int b = -1, bool f = false)
    {
        pool = l ?? ItemProvider<byte>.GetEmpty();
        int bytesToProcess;
        if (b != -1)
        {
            // For example, 8192 is kept, while 0 or -5 throws.
            if (b > 0)
            {
                bytesToProcess = b;
            }
            else
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(1246194751));
            }
        }
        else
        {
            bytesToProcess = 4096;
        }

        bufferSize = bytesToProcess;
        keepOpen = f;
    }

    public int GetBufferSize()
    {
        return bufferSize;
    }

    public ItemProvider<byte> GetPool()
    {
        return pool;
    }

    public bool GetKeepOpen()
    {
        return keepOpen;
    }
}
