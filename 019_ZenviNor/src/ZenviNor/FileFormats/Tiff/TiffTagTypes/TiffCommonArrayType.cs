/*
 * Base for tag types that keep their values in an array. The count comes from the array length,
 * and the data size decides whether the tag entry holds the values themselves or an offset to
 * extra data.
 */
using ZenviNor.FileFormats.Tiff.FileManagement;

namespace ZenviNor.FileFormats.Tiff.TiffTagTypes
{
    public abstract class TiffCommonArrayType : TiffDataType
    {
        public abstract uint ElementSize { get; }

        public sealed override uint Count
        {
            get
            {
                var count = 0U;
                if (this.ValuesContainer != null)
                {
                    count = (uint)this.ValuesContainer.LongLength;
                }

                return count;
            }
        }

        public abstract System.Array ValuesContainer { get; }

        public sealed override uint DataSize
        {
            get
            {
                var size = this.ElementSize * this.Count;
                // Values of four bytes or less fit inside the entry, so no extra data is reported;
                // e.g. 3 elements of 2 bytes gives 6 and is kept, while 2 of 2 gives 4 and reports
                // 0.
                if (size <= 4)
                {
                    size = 0;
                }

                return size;
            }
        }

        protected sealed override void WriteTagValueOrOffset(TiffStreamWriter dataStream, long additionalDataOffset)
        {
            if (this.DataSize > 0)
            {
                dataStream.WriteULong((uint)additionalDataOffset);
            }
            else
            {
                // With no container, a four-byte zero fills the value field.
                if (this.ValuesContainer == null)
                {
                    dataStream.WriteSlong(0);
                    return;
                }

                this.WriteTagValue(dataStream);
            }
        }

        protected abstract void WriteTagValue(TiffStreamWriter dataStream);
    }
}
