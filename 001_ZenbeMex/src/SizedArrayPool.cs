using System;
using System.Diagnostics;
using System.Threading;

internal sealed class SizedArrayPool<T0> : BufferPool3<T0>
{
    /// <summary>
    /// Zero-length requests all share this one empty array.
    /// </summary>
    private static T0[] sEmptyArray;

    private readonly ArrayBucket[] mBuckets;

    internal SizedArrayPool() : this(1024 * 1024, 50)
    {
    }

    internal SizedArrayPool(int maxArrayLength, int maxArraysPerBucket)
    {
        if (maxArrayLength <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077862863));
        }
        if (maxArraysPerBucket <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077862866));
        }

        // The maximum length is clamped to between 16 and 1 GiB, so an out-of-range setting
        // changes the largest pooled size instead of failing.
        if (maxArrayLength > 1024 * 1024 * 1024)
        {
            maxArrayLength = 1024 * 1024 * 1024;
        }
        else if (maxArrayLength < 16)
        {
            maxArrayLength = 16;
        }

        int poolId = GetPoolId();
        int maxBuckets = lgn.cpfu(maxArrayLength);

        ArrayBucket[] buckets = new ArrayBucket[maxBuckets + 1];
        for (int i = 0; i < buckets.Length; ++i)
        {
            buckets[i] = new ArrayBucket(
                lgn.cpfv(i),
                maxArraysPerBucket,
                poolId
            );
        }
        this.mBuckets = buckets;
    }

    private int GetPoolId()
    {
        return this.GetHashCode();
    }

    public override T0[] clya(int minimumLength)
    {
        if (minimumLength < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077862821));
        }
        if (minimumLength == 0)
        {
            return (SizedArrayPool<T0>.sEmptyArray ?? (SizedArrayPool<T0>.sEmptyArray = new T0[0]));
        }

        rab log = rab.Log;
        T0[] buffer = null;

        // Requests are rounded up to their bucket's size, so the returned array can be longer than
        // asked for.
        int index = lgn.cpfu(minimumLength);

        if (index < this.mBuckets.Length)
        {
            int i = index;
            // Only the matching bucket and the next one up are tried; a larger bucket is never
            // used beyond that.
            do
            {
                // Attempt to rent from the pool.
                buffer = this.mBuckets[i].TakeArray();
                if (buffer != null)
                {
                    if (log.IsEnabled())
                    {
                        log.drvc(
                            buffer.GetHashCode(),
                            buffer.Length,
                            GetPoolId(),
                            this.mBuckets[i].GetBucketId()
                        );
                    }
                    return buffer;
                }

                // The pool was empty. Try the next larger pool as a fallback.
            } while (++i < this.mBuckets.Length && i != index + 2);

            // When both buckets are empty, a new array of the matching bucket's size is created so
            // it can be returned to the pool later.
            buffer = new T0[this.mBuckets[index].ArrayLength];
        }
        else
        {
            // The request was for a size too large for the pools. Allocate an array of exactly the requested length.
            buffer = new T0[minimumLength];
        }
        if (log.IsEnabled())
        {
            int bufferId = buffer.GetHashCode(), firstBucketId = -1;
            log.drvc(
                bufferId,
                buffer.Length,
                GetPoolId(),
                firstBucketId
            );
            log.drvc(
                bufferId,
                buffer.Length,
                GetPoolId(),
                firstBucketId,
                index >= mBuckets.Length ? rab.rac.OverMaximumSize : rab.rac.PoolExhausted
            );
        }
        return buffer;
    }

    public override void clyb(T0[] array, bool clearArray = false)
    {
        if (array == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077862832));
        }
        if (array.Length == 0)
        {
            // Ignore empty arrays.  When a zero-length array is rented, we return a singleton
            // rather than actually taking a buffer out of the lowest bucket.
            return;
        }

        // determine with what bucket this array length is associated
        int bucket = lgn.cpfu(array.Length);

        // Arrays too large for any bucket are dropped rather than pooled. A bucket-sized array
        // with the wrong exact length throws in ReturnArray.
        if (bucket < this.mBuckets.Length)
        {
            if (clearArray)
            {
                // Clearing is skipped by default, so the next renter may see old contents.
                Array.Clear(array, 0, array.Length);
            }

            this.mBuckets[bucket].ReturnArray(array);
        }

        rab log = rab.Log;
        if (log.IsEnabled())
        {
            log.drvc(array.GetHashCode(), array.Length, GetPoolId());
        }
    }

    /// <summary>
    /// Provides a thread-safe bucket containing buffers that can be rented and returned.
    /// </summary>
    private sealed class ArrayBucket
    {
        internal readonly int ArrayLength;

        private readonly T0[][] mBuffers;

        private readonly int mPoolId;

        private SpinLock mLock;

        private int mIndex;

        /// <summary>Initializes the bucket.</summary>
        internal ArrayBucket(int bufferLength, int numberOfBuffers, int poolId)
        {
            // The spin lock tracks its owning thread only when a debugger is attached.
            mLock = new SpinLock(Debugger.IsAttached);
            mBuffers = new T0[numberOfBuffers][];

            this.ArrayLength = bufferLength;
            this.mPoolId = poolId;
        }

        internal int GetBucketId()
        {
            return this.GetHashCode();
        }

        /// <summary>Takes an array from the bucket.  If the bucket is empty, returns null.</summary>
        internal T0[] TakeArray()
        {
            T0[][] buffers = mBuffers;
            T0[] array = null;
            bool allocateBuffer = false;

            // While holding the lock, grab whatever is at the next available index and
            // update the index.  We do the actual allocation outside of the lock in order
            // to minimize the hold time.
            bool lockTaken = false;
            try
            {
                mLock.Enter(ref lockTaken);

                if (mIndex < buffers.Length)
                {
                    array = buffers[mIndex];
                    // mIndex counts slots handed out; a null slot has never been filled, so a new
                    // array is created outside the lock.
                    buffers[mIndex++] = null;
                    allocateBuffer = array == null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    this.mLock.Exit(useMemoryBarrier: false);
                }
            }

            // If we got back null, that slot was not allocated yet, so allocate it now.
            if (allocateBuffer)
            {
                array = new T0[ArrayLength];
                rab log = rab.Log;
                if (log.IsEnabled())
                {
                    log.drvc(
                        array.GetHashCode(),
                        ArrayLength,
                        mPoolId,
                        GetBucketId(),
                        rab.rac.Pooled
                    );
                }
            }

            return array;
        }

        /// <summary>
        /// Returns the buffer to the bucket if there is a free slot.
        /// </summary>
        internal void ReturnArray(T0[] array)
        {
            // Check to see if the buffer is the correct size for this bucket
            if (array.Length != this.ArrayLength)
            {
                throw new ArgumentException(LocalizedStrings.GetDefaultMessage(), StringTable2.Lookup(-2077862908));
            }

            bool lockTaken = false;
            try
            {
                this.mLock.Enter(ref lockTaken);

                // Store the array into the next available slot
                if (this.mIndex != 0)
                {
                    this.mBuffers[--this.mIndex] = array;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    this.mLock.Exit(useMemoryBarrier: false);
                }
            }
        }
    }
}
