using System;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents TIFF property with data set to array of TiffRational
/// </summary>
internal sealed class RationalArrayTag : TiffTagBase
{
    #region fields

    /// <summary>
    /// Raw property data
    /// </summary>
    private TiffRational[] rawValue;

    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RationalArrayTag"/> class with TiffTag type
    /// </summary>
    /// <param name="tag">Tag of this property</param>
    public RationalArrayTag(TiffTags tag)
        : base((ushort)tag)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RationalArrayTag"/> class with tag id in range from 0 to ushort.MaxValue
    /// </summary>
    /// <param name="customTagId">Tag id</param>
    public RationalArrayTag(ushort customTagId)
        : base(customTagId)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the raw value.
    /// </summary>
    /// <returns>The rationals.</returns>
    public TiffRational[] GetRationals()
    {
        // Returns the stored array itself, so changes made through the result affect this tag.
        return this.rawValue;
    }

    /// <summary>
    /// Sets the raw value.
    /// </summary>
    /// <param name="value">The value</param>
    public void SetRationals(TiffRational[] value)
    {
        // Stores the reference as given; null and empty arrays are accepted here and handled when
        // writing.
        this.rawValue = value;
    }

    /// <summary>
    /// Gets the raw value.
    /// </summary>
    /// <returns>The raw value as an array.</returns>
    public override Array GetArray() => this.rawValue;

    /// <summary>
    /// Gets get multiple of part length
    /// </summary>
    public override uint PartLength => 8;

    /// <summary>
    /// Gets type of the tag
    /// </summary>
    public override TiffDataTypes TagType => TiffDataTypes.Rational;

    /// <summary>
    /// Gets or sets property value
    /// </summary>
    public override object Value
    {
        get => this.rawValue;

        set
        {
            // Null is allowed and clears the value; any other type than a rational array is
            // rejected.
            if (value != null && !(value is TiffRational[]))
            {
                throw new ArgumentException(Resources.Error_UnsupportedDataFormat);
            }

            this.rawValue = value as TiffRational[];
        }
    }

    /// <summary>
    /// Writes value to file
    /// </summary>
    /// <param name="writer">Writer</param>
    /// <returns>Returns length of written data in bytes</returns>
    public override long WriteAdditionalData(TiffStreamWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(Resources.Error_WriterIsNull);
        }

        TiffRational[] newRawValue = this.rawValue;

        // An empty or null value is written as one default rational, so the tag never writes zero
        // data bytes.
        if (this.rawValue == null || this.rawValue.Length == 0)
        {
            newRawValue = new TiffRational[] { new TiffRational() };
        }

        writer.WriteRationalArray(newRawValue);

        // Each rational takes 8 bytes, two 32-bit parts; for example three rationals report 24
        // bytes.
        return newRawValue.LongLength * 8;
    }

    /// <summary>
    /// Reads the data.
    /// </summary>
    /// <param name="reader">Reader to read data from</param>
    /// <param name="position">Position to read from</param>
    /// <param name="count">Amount of elements to read</param>
    protected override void ReadData(TiffStreamReader reader, long position, long count)
    {
        // The field at the entry position holds the offset of the rational data, not the data
        // itself.
        long rawValueOffset = reader.ReadULong(position);
        // Data that would run past the end of the stream is skipped and the previous value is
        // kept; for example offset 100 with 5 rationals needs a length of at least 140.
        if ((rawValueOffset + (count * 8)) <= reader.Length)
        {
            this.rawValue = reader.ReadRationalArray(rawValueOffset, count);
        }
    }

    /// <summary>
    /// Creates new instance of all data
    /// </summary>
    /// <returns>Returns copy of this</returns>
    protected override TiffDataType CreateInstance()
    {
        // Creates an empty tag with the same id; the data is copied separately by
        // CopyInstanceData.
        return new RationalArrayTag(this.TagId);
    }

    /// <summary>
    /// Copies the instance data.
    /// </summary>
    /// <param name="instance">Instance to copy to</param>
    protected override void CopyInstanceData(TiffDataType instance)
    {
        ((RationalArrayTag)instance).rawValue = CopyArray(this.rawValue);
        // The array is copied first so the new instance does not share storage with this one.
        base.CopyInstanceData(instance);
    }

    /// <summary>
    /// Makes a new array with the same elements, so the copy and the source can change size or
    /// slots independently; null stays null.
    /// </summary>
    private static TiffRational[] CopyArray(TiffRational[] array)
    {
        TiffRational[] dst = null;

        if (array != null)
        {
            dst = new TiffRational[array.Length];

            for (uint i = 0; i < array.Length; i++)
            {
                dst[i] = array[i];
            }
        }

        return dst;
    }

    #endregion
}
