using System;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
    /// <summary>
    /// Represents uint64 tag value.
    /// </summary>
    public partial class TiffLong8Type : TiffCommonArrayType
    {
        #region Public Properties 

        /// <summary>
        /// Gets or sets unsigned 64bit integer array.
        /// </summary>
        public ulong[] Values { get; set; }

        public override Array ValuesContainer => this.Values;

        /// <summary>
        /// Gets the data type contained in TIFF types.
        /// </summary>
        public override TiffDataTypes TagType => TiffDataTypes.Long8;
        #region Public Overridden Properties 

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public override object Value
        {
            get
            {
                return this.Values;
            }
            set
            {
                // Only an exact ulong[] is accepted. A null value is ignored and leaves Values as
                // it was, so Value cannot clear the array.
                if (value is ulong[] items)
                {
                    this.Values = items;
                }
                else if (value != null)
                {
                    throw new ArgumentException("value should be array of uint64");
                }
            }
        }

        /// <summary>
        /// Gets the size of one element in the type.
        /// </summary>
        public override byte ElementSize => 8;
        #endregion
        #endregion 
        #region Public mehtods 

        /// <summary>
        /// Writes the additional data info.
        /// </summary>
        /// <param name="dataStream">The data stream to write.</param><exception cref="T:System.ArgumentNullException">if <paramref name="dataStream"/> is null should.</exception>
        /// <returns>The data size.</returns>
        public override long WriteAdditionalData(TiffStreamWriter dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException(nameof(dataStream));
            }

            byte tagValueSize = dataStream.SizeOfTagValue;
            ulong size = this.DataSize;
            var values = this.Values;
            // This test must stay the inverse of the one in WriteTagValue, so each array is
            // written exactly once. Data larger than the tag value field goes here, and smaller
            // data is written inline.
            if (size > tagValueSize)
            {
                dataStream.Write(values);
                return (long)this.DataSize;
            }

            // Zero means no extra data was written for this tag.
            return 0;
        }

        #endregion 
        #region Protected Overridden methods 

        /// <summary>
        /// Instantiates tiff data type.
        /// </summary>
        /// <returns>The tiff data type.</returns>
        protected override TiffDataType CreateInstance()
        {
            var rationalType = new TiffLong8Type(this.Id);
            return rationalType;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="dataStream">The data stream.</param><param name="position">The position.</param><param name="count">The count.</param>
        protected override void ReadData(TiffStreamReader dataStream, long position, long count)
        {
            // This is the byte size of the array. With an 8-byte tag value field, one element (8
            // bytes) is read inline and two (16 bytes) through an offset.
            var dataSize = MulDiv(count, ElementSize);
            if (dataSize <= dataStream.SizeOfTagValue)
            {
                this.Values = dataStream.ReadULongArray(position, count);
            }
            else
            {
                // When the data does not fit, the value field holds the file offset of the array
                // rather than the values.
                long offset = dataStream.ReadOffset(position);
                // An array reaching past the end of the stream is not read, so Values keeps its
                // previous contents.
                if (offset + dataSize <= dataStream.Length)
                {
                    this.Values = dataStream.ReadULongArray(offset, count);
                }
            }
        }

        /// <summary>
        /// Writes the tag value.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        protected override void WriteTagValue(TiffStreamWriter dataStream)
        {
            if (this.DataSize <= dataStream.SizeOfTagValue)
            {
                dataStream.Write(this.Values);
            }
        }

        /// <summary>
        /// Copies the instance data.
        /// </summary>
        /// <param name="clonedType">Type of the cloned.</param>
        protected override void CopyInstanceData(TiffDataType clonedType)
        {
            // Clone copies the elements, so the clone and this tag do not share one array. The
            // setter accepts the result because it is still ulong[].
            clonedType.Value = this.Values.Clone();
        }
        #endregion 
    }
}
