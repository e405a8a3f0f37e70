using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

namespace Aspose.PSD.FileFormats.Tiff
{
    /// <summary>
    /// A TIFF tag: its 12-byte directory entry (id, type, count, value or offset) and the data written after the directory.
    /// </summary>
    public abstract class TiffDataType
    {
        private readonly ushort tagId;

        protected TiffDataType(ushort tagId)
        {
            this.tagId = tagId;
        }

        public ushort TagId
        {
            get { return this.tagId; }
        }

        public ushort Id
        {
            get { return this.tagId; }
        }

        public abstract TiffDataTypes TagType { get; }

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        public abstract uint Count { get; }

        /// <summary>
        /// Gets the size of the data written after the directory; 0 when the values fit in the entry.
        /// </summary>
        public abstract uint DataSize { get; }

        /// <summary>
        /// Gets the data size rounded up to a multiple of 4, as the data blocks are padded.
        /// </summary>
        public uint AlignedDataSize
        {
            get { return (this.DataSize + 3) / 4 * 4; }
        }

        /// <summary>
        /// Gets a value indicating whether the tag holds values and so is written.
        /// </summary>
        public virtual bool IsValid
        {
            get { return this.Count > 0; }
        }

        public virtual object Value
        {
            get { return null; }
            set { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Writes the directory entry; the last 4 bytes hold the values or the offset of their data.
        /// </summary>
        public void WriteTag(TiffStreamWriter dataStream, long additionalDataOffset)
        {
            dataStream.WriteUShort(this.tagId);
            dataStream.WriteUShort((ushort)this.TagType);
            dataStream.WriteULong(this.Count);
            this.WriteTagValueOrOffset(dataStream, additionalDataOffset);
        }

        /// <summary>
        /// Writes the data that does not fit in the entry and returns its length.
        /// </summary>
        public abstract long WriteAdditionalData(TiffStreamWriter dataStream);

        protected virtual void ReadData(TiffStreamReader dataStream, long position, long count)
        {
        }

        protected abstract void WriteTagValueOrOffset(TiffStreamWriter dataStream, long additionalDataOffset);

        protected virtual TiffDataType CreateInstance()
        {
            return (TiffDataType)this.MemberwiseClone();
        }

        protected virtual void CopyInstanceData(TiffDataType instance)
        {
        }
    }
}
