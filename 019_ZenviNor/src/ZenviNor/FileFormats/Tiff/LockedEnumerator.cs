/*
 * Steps through the chunks of a SegmentedList that fall in a region. It holds a Monitor lock on
 * the current chunk's backing object for as long as that chunk is current. Subclasses supply
 * CreateWrapper, whose result is published through Source.SetCurrent, and ReleaseItem, called when
 * a chunk stops being current. Monitor locks belong to a thread, so advancing and releasing must
 * happen on the thread that locked.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using ZenviNor;
    using System;
    using System.Collections.Generic;
    
    internal abstract class LockedEnumerator<T0> : ResourceHandleBase<T0>
    {
        private readonly System.Collections.Generic.IEnumerator<BufferSlice<T0>> chunks;
        private readonly SegmentedList<T0> list;
        private bool hasCurrent;
        private object lockedObject;
        
        protected abstract BufferSegment3<T0> CreateWrapper(BufferSlice<T0> chunk);
        protected abstract void ReleaseItem(BufferSlice<T0> chunk);
        
        protected LockedEnumerator(SegmentedList<T0> image, RangeEnumerator<T0> region) : base(region)
        {
            list = image;
            // Chunks run from the region's start index to EndIndex in the direction the region
            // gives.
            chunks = image.EnumerateChunks(region.ceog, region.EndIndex, region.Ascending).GetEnumerator();
        }
        
        public sealed override bool TryInitialize()
        {
            if (hasCurrent)
            {
                ReleaseItem(chunks.Current);
                Unlock();
                
                // After a chunk is released, a full generation-2 collection is forced unless the
                // list reports itself dirty.
                if (!list.GetDirty())
                    System.GC.Collect(2, System.GCCollectionMode.Default);
            }
            
            hasCurrent = chunks.MoveNext();
            if (hasCurrent)
            {
                Lock(chunks.Current.GetBacking());
                Source.SetCurrent(CreateWrapper(chunks.Current));
            }
            
            return hasCurrent;
        }
        
        public override void ReleaseHandle()
        {
            if (hasCurrent)
            {
                ReleaseItem(chunks.Current);
            }
            // Unlock is safe when nothing is locked, so this runs even without a current chunk.
            Unlock();
            hasCurrent = false;
            Source.SetCurrent(null);
            chunks.Reset();
        }
        
        protected override void ReleaseManagedResources()
        {
            // The chunk enumerator is disposed before the base class releases its own resources.
            chunks.Dispose();
            base.ReleaseManagedResources();
        }
        
        protected override void ReleaseUnmanagedResources()
        {
            // Makes sure no Monitor lock outlives the object.
            Unlock();
            base.ReleaseUnmanagedResources();
        }
        
        private void Lock(object loadedBitmap)
        {
            System.Threading.Monitor.Enter(loadedBitmap);
            lockedObject = loadedBitmap;
        }
        
        private void Unlock()
        {
            // Clearing lockedObject makes repeated Unlock calls a no-op.
            object obj = lockedObject;
            if (obj != null)
            {
                System.Threading.Monitor.Exit(obj);
                lockedObject = null;
            }
        }
    }
}
