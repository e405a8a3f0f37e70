/*
 * Base for array-valued TIFF tags: derives the value count and out-of-line byte size from the
 * subclass's array and element size. When writing the tag, it emits either an offset to that data
 * or the values inline.
 */
using Aspose.PSD.FileFormats.Tiff.FileManagement;

namespace Aspose.PSD.FileFormats.Tiff.TiffTagTypes
{
    public abstract class TiffCommonArrayType : TiffDataType
    {
        /// <summary>
        /// A null array counts as zero values.
        /// </summary>
        public sealed override uint Count => this.ValuesContainer != null ? (uint)this.ValuesContainer.LongLength : 0;

        public sealed override uint DataSize
        {
            get
            {
                var result = this.ElementSize * this.Count;
                
                // Four bytes or fewer fit inline, so no separate data is counted; two 2-byte
                // elements give 4 and report 0, three give 6.
                if (result <= 4)
                    result = 0;

                return result;
            }
        }

        public abstract uint ElementSize { get; }

        public abstract System.Array ValuesContainer { get; }

        protected TiffCommonArrayType(ushort tagId) 
            : base(tagId)
        {
        }

        protected sealed override void WriteTagValueOrOffset(TiffStreamWriter dataStream, long additionalDataOffset)
        {
            // A nonzero size means the values live elsewhere, so only their offset is written,
            // cast to 32 bits.
            if (this.DataSize > 0) 
                dataStream.WriteULong((uint)additionalDataOffset);
            else
            {
                // With no array, a zero stands in for the inline value.
                if (this.ValuesContainer == null)
                    dataStream.WriteSlong(0);
                else
                    this.WriteTagValue(dataStream);
            }
        }

        protected abstract void WriteTagValue(TiffStreamWriter dataStream);
    }
}
