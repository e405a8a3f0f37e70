using System;

namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
    using Enums;
    using FileManagement;

    /// <summary>
    /// Represents TIFF file SLong8 field type
    /// </summary>
    public class TiffSLong8Type : TiffCommonArrayType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TiffSLong8Type"/> class.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        public TiffSLong8Type(ushort tagId)
            : base(tagId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffSLong8Type"/> class.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        public TiffSLong8Type(TiffTags tagId)
            : base((ushort)tagId)
        {
        }

        /// <summary>
        /// Gets or sets tag value value.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public long[] Values { get; set; }

        /// <summary>
        /// Gets values container
        /// </summary>
        /// <value>
        /// The container.
        /// </value>
        public override Array ValuesContainer
        {
            get
            {
                return this.Values;
            }
        }

        /// <summary>
        /// Gets tag data type.
        /// </summary>
        /// <value>
        /// The type of the tag.
        /// </value>
        public override TiffDataTypes TagType => TiffDataTypes.SLong8;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public override object Value
        {
            get
            {
                return this.Values;
            }

            set
            {
                // The assignment happens before the check, so a value of the wrong type clears
                // Values before the exception is thrown. Null is accepted and leaves Values null.
                if ((this.Values = value as long[]) == null && value != null)
                {
                    throw new ArgumentException("value");
                }
            }
        }

        /// <summary>
        /// Gets size in bytes of single data type element
        /// </summary>
        /// <value>
        /// Size in bytes of single element
        /// </value>
        public override byte ElementSize
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// Writes the additional data.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        /// <returns>Number of bytes, that additional data have been written to the stream</returns>
        /// <exception cref="System.ArgumentNullException">dataStream</exception>
        public override long WriteAdditionalData(TiffStreamWriter dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }

            byte sizeOfTagValue = dataStream.SizeOfTagValue;
            ulong dataSize = this.DataSize;
            var signedValues = this.Values;
            // Only data too large for the inline tag value slot goes to the additional data area;
            // inline data was already written by WriteTagValue, so the two methods never both
            // write the same values.
            if (dataSize > sizeOfTagValue)
            {
                dataStream.Write(signedValues);
                // The returned byte count is DataSize, e.g. three values take 3 * 8 = 24 bytes
                // when the slot holds 8.
                return (long)this.DataSize;
            }

            return 0;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <returns>New instance of the tag type same as this</returns>
        protected override TiffDataType CreateInstance()
        {
            return new TiffSLong8Type(this.Id);
        }

        /// <summary>
        /// Reads the data from input stream.
        /// </summary>
        /// <param name="dataStream">Input data.</param>
        /// <param name="position">The position.</param>
        /// <param name="count">The count.</param>
        protected override void ReadData(TiffStreamReader dataStream, long position, long count)
        {
            long dataSize = GetDataSize(count, this.ElementSize);
            // Data that fits the tag value slot is read in place at the entry position, so a
            // single 8-byte value fits only when the slot is at least 8 bytes wide.
            if (dataSize <= dataStream.SizeOfTagValue)
            {
                this.Values = dataStream.ReadLongArray(position, count);
            }
            else
            {
                // Otherwise the slot holds an offset to the values elsewhere in the file.
                long offset = dataStream.ReadOffset(position);
                // Values whose range would run past the end of the stream are not read, and Values
                // keeps whatever it held before.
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
            // Larger data is left to WriteAdditionalData; this branch and that one use opposite
            // sides of the same size comparison.
            if (this.DataSize <= dataStream.SizeOfTagValue)
            {
                dataStream.Write(this.Values);
            }
        }

        /// <summary>
        /// Copies the instance data.
        /// </summary>
        /// <param name="clonedType">Target of the copy.</param>
        protected override void CopyInstanceData(TiffDataType clonedType)
        {
            // Clone gives the copy its own array, so later element changes in one instance do not
            // show in the other. A null Values throws here.
            clonedType.Value = this.Values.Clone();
        }
    }
}
