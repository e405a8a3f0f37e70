/*
 * Keeps a two-dimensional grid of ints either in an in-memory segment or in the base class's
 * stream, and moves the data between the two. A caller's array can be wrapped at construction;
 * otherwise GetData and EnsureAllocated create the segment on first use, and fall back to a
 * temporary buffer when allocation is limited, skipped or fails. OnSourceChanged writes the
 * segment to the stream and frees it when memory must be released, and otherwise tries to reload
 * it from the stream. Refresh resets every element to Value.
 */
namespace Aspose.Drawing.Imaging
{
    using System.Runtime.CompilerServices;

    [Codec(MarkerKind.Int32)]
    internal sealed class ContextHandle : ValueBuffer<int>
    {
        [Exposed]
        private BufferSegment<int> segment;

        public ContextHandle(int columns, int rows, CachedObject cache)
            : base(columns, rows, cache, 4)
        {
        }

        public ContextHandle(int columns, int rows, CachedObject cache, int[] values)
            : this(columns, rows, cache)
        {
            // Rejects arrays whose length differs from columns times rows, for example a 10 by 4
            // grid given 39 values.
            if (columns * rows != values.Length)
            {
                throw new System.IndexOutOfRangeException(StringTable.Get(2013444175));
            }

            object wrapped = cache.Wrap(values, columns, rows);
            this.segment = (BufferSegment<int>) wrapped;
        }

        [Constructor]
        protected ContextHandle()
        {
        }

        public BufferSegment<int> GetData()
        {
            // Allocation happens only on first access. When a stream already holds the data, the
            // null segment is returned as is, and after a temporary-buffer fallback it also stays
            // null.
            if (this.segment == null && base.GetStream() == null)
            {
                this.EnsureAllocated();
            }

            return this.segment;
        }

        [SpecialName]
        protected override BufferWriter CreateWriter()
        {
            return this.segment;
        }

        public void EnsureAllocated()
        {
            if (this.GetSource().IsLimited() || this.ShouldSkip())
            {
                this.CreateTempBuffer();
                return;
            }

            try
            {
                // Multiplying in long stops a count such as 50000 by 50000, which is 2.5 billion,
                // from wrapping to a negative int; an allocation that is still too large throws
                // and is absorbed below.
                this.segment = this.GetSource().AllocateFilled<int>(this.GetColumnCount() * (long)this.GetRowCount(), true, this.Value);
            }
            catch (System.OutOfMemoryException)
            {
            }
            catch (System.OverflowException)
            {
            }

            // Any failed allocation leaves the segment null, so the data goes to a temporary
            // buffer instead.
            if (this.segment == null)
            {
                this.CreateTempBuffer();
            }
        }

        public override void Refresh()
        {
            BufferSegment<int> current = this.segment;
            if (current == null)
            {
                return;
            }

            foreach (BufferSegment2<int> part in current.GetSegments(true))
            {
                int[] items = part.Items;
                int value = this.Value;
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = value;
                }
            }
        }

        protected override void OnSourceChanged(object sender, CountEventArgs args)
        {
            BufferSegment<int> current = this.segment;
            // A positive count or a skip request moves the data out of memory: a stream is created
            // if missing, the segment is written to it, and then the segment is disposed.
            if (args.IsPositive || this.ShouldSkip())
            {
                if (current != null)
                {
                    if (base.GetStream() == null)
                    {
                        this.CreateTempBuffer();
                    }

                    this.FlushToStream(current);
                    current.Dispose();
                    this.segment = null;
                }
            }
            else if (!args.IsPositive && !this.ShouldSkip() && base.GetStream() != null)
            {
                if (current != null)
                {
                    current.Dispose();
                    this.segment = null;
                }

                // If this fails, the segment stays null and the data can be read only from the
                // stream.
                try
                {
                    current = this.GetSource().Allocate<int>(this.GetColumnCount() * (long)this.GetRowCount(), true);
                    this.CopyBufferTo(current, current.GetLength());
                    this.segment = current;
                }
                catch (System.OutOfMemoryException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }
        }

        private void FlushToStream(BufferSegment<int> source)
        {
            // The staging array holds at most 1 MiB, or less when the whole segment takes fewer
            // bytes.
            byte[] chunk = new byte[System.Math.Min(1048576L, source.GetLength() * base.ElementSize)];
            base.GetStream().Seek(0L, SeekMode.Begin);
            foreach (BufferSegment2<int> part in source.GetSegments(true))
            {
                int byteCount = (int) part.Length * base.ElementSize;
                int written = 0;
                while (written < byteCount)
                {
                    // Each part is written in slices of at most 1 MiB, so a part of 300,000 ints,
                    // which is 1,200,000 bytes, goes out as 1,048,576 bytes and then 151,424.
                    int size = System.Math.Min(byteCount - written, 1048576);
                    System.Buffer.BlockCopy(part.Items, written, chunk, 0, size);
                    base.GetStream().Write(chunk, 0, size);
                    written += size;
                }
            }
        }
    }
}
