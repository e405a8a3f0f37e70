/*
 * Base for buffer slices bound to one entry of an array cache's source, picked by index;
 * GetBacking returns that entry, read at call time.
 */
namespace ZenviNor
{
	internal abstract class IndexedItemBase<T0> : BufferSlice<T0>
    {
        protected readonly ArrayCache<T0> source;
        protected readonly int index;

        protected IndexedItemBase(ArrayCache<T0> data, int dataItemNum, long sampleIndex, long prevSampleIndex)
            : base(sampleIndex, prevSampleIndex)
        {
            source = data;
            index = dataItemNum;
        }

        public override object GetBacking() => this.source.Source.dthl[this.index];
    }
}
