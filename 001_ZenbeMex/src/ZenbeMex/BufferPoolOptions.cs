/*
 * Holds the memory pool, maximum buffer size and internal-buffer flag, validated once in the
 * constructor. DefaultOptions carries the shared pool, a size of 4096 and false.
 */
using System;
using System.Buffers;

namespace ZenbeMex
{
    internal sealed class BufferPoolOptions
    {
        private readonly int mMaxBufferSize;
        private readonly MemoryPool<byte> mMemoryPool;
        private readonly bool mInternalBuffer;

        public BufferPoolOptions(MemoryPool<byte> memoryPool = null, int maxBufferSize = -1, bool internalBuffer = false)
        {
            this.mMemoryPool = memoryPool ?? MemoryPool<byte>.Shared;
            int num;
            // -1 means unset and becomes 4096. Any other value must be positive, so 0 or -5 throws
            // rather than falling back to the default.
            if (maxBufferSize != -1)
            {
                if (maxBufferSize > 0)
                    num = maxBufferSize;
                else
                    throw new ArgumentOutOfRangeException(YFP.O(-744939984));
            }
            else
                num = 4096;
            this.mMaxBufferSize = num;
            this.mInternalBuffer = internalBuffer;
        }

        internal static readonly BufferPoolOptions DefaultOptions = new BufferPoolOptions();

        public int GetMaxBufferSize()
        {
            return this.mMaxBufferSize;
        }
        public MemoryPool<byte> GetMemoryPool()
        {
            return this.mMemoryPool;
        }
        public bool IsInternalBuffer()
        {
            return this.mInternalBuffer;
        }
    }
}
