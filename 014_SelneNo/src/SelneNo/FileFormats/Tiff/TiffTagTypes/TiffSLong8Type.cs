using System;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
    /// <summary>
    /// Represents signed int64 tag value.
    /// </summary>
    public partial class TiffSLong8Type : TiffCommonArrayType
    {
        #region Public Properties 

        /// <summary>
        /// Gets or sets signed 64bit integer array.
        /// </summary>
        public long[] Values { get; set; }

        public override Array ValuesContainer => this.Values;

        /// <summary>
        /// Gets the data type contained in TIFF types.
        /// </summary>
        public override TiffDataTypes TagType => TiffDataTypes.SLong8;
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
                // Only an exact long[] is accepted. Null is silently ignored and keeps the current
                // Values, so Value cannot clear the array.
                if (value is long[] items)
                {
                    this.Values = items;
                }
                else if (value != null)
                {
                    throw new ArgumentException("value should be array of long");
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
            // This check must mirror the one in WriteTagValue, so each array is written exactly
            // once. Data wider than the tag value field is written here as extra data, and
            // anything smaller inline.
            if (size > tagValueSize)
            {
                dataStream.Write(values);
                return (long)this.DataSize;
            }

            // Zero reports that nothing was written as extra data.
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
            var rationalType = new TiffSLong8Type(this.Id);
            return rationalType;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="dataStream">The data stream.</param><param name="position">The position.</param><param name="count">The count.</param>
        protected override void ReadData(TiffStreamReader dataStream, long position, long count)
        {
            // This is the byte size of count elements. With an 8-byte tag value field, one value
            // (8 bytes) fits inline and three (24 bytes) need an offset.
            var dataSize = MulDiv(count, ElementSize);
            if (dataSize <= dataStream.SizeOfTagValue)
            {
                this.Values = dataStream.ReadLongArray(position, count);
            }
            else
            {
                // For data larger than the field, the field holds the file offset of the array
                // instead.
                long offset = dataStream.ReadOffset(position);
                // If the array would end beyond the stream length it is skipped, and Values keeps
                // what it held before.
                if (offset + dataSize <= dataStream.Length)
                {
                    this.Values = dataStream.ReadLongArray(offset, count);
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
            // The clone gets its own copy of the elements, still typed long[], so the Value setter
            // accepts it.
            clonedType.Value = this.Values.Clone();
        }
        #endregion 
    }
}
