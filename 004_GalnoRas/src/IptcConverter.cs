using System;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Standards.Iptc;

/// <summary>
/// Encodes and decodes IPTC values.
/// </summary>
internal sealed class IptcConverter
{
	private readonly System.Text.Encoding encoding;
	private readonly ByteConverter bitsHelper;

	/// <summary>
	/// Initializes a new instance of the <see cref="IptcConverter"/> class.
	/// </summary>
	/// <param name="encoding">The encoding.</param>
	/// <param name="bitsHelper">The bits helper.</param>
	public IptcConverter(System.Text.Encoding encoding, ByteConverter bitsHelper)
	{
		// Both dependencies are checked up front so that later calls cannot reach a null encoding
		// or converter.
		Guard.ThrowIfNull(encoding, "encoding");
		Guard.ThrowIfNull(bitsHelper, "bitsHelper");
		this.encoding = encoding;
		this.bitsHelper = bitsHelper;
	}

    /// <summary>
    /// Decodes the array of bytes to string value.
    /// </summary>
    /// <param name="bytes">Array of bytes value.</param>
	public string DecodeString(byte[] bytes)
    {
		return this.encoding.GetString(bytes);
	}

    /// <summary>
    /// Encodes the string value to array of bytes.
    /// </summary>
    /// <param name="value">String value.</param>
	public byte[] EncodeString(string value)
	{
		return this.encoding.GetBytes(value);
	}

    /// <summary>
    /// Encodes the datetime value to array of bytes.
    /// </summary>
	/// <param name="value">Datetime value.</param>
    public byte[] EncodeDate(DateTime value)
    {	
		// Dates are written as eight characters for year, month and day. For example, 5 March 2021
		// becomes "20210305".
		string str = value.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);	
		return this.EncodeString(str);
	}

    /// <summary>
    /// Decodes the array of bytes to ushort number value.
    /// </summary>
    /// <param name="bytes">Array of bytes value.</param>
    public ushort DecodeUInt16(byte[] bytes)
    {
		// The byte order is the one the supplied converter uses; this class does not fix it.
		return bitsHelper.ReadUInt16Copy(bytes);
	}

    /// <summary>
    /// Encodes the ushort number value to array of bytes.
    /// </summary>
    /// <param name="value">Ushort number value.</param>
    public byte[] EncodeUInt16(ushort value)
    {
		return bitsHelper.UInt16ToBytes(value);
	}

    /// <summary>
    /// Decodes the array of bytes to datetime value.
    /// </summary>
    /// <param name="bytes">Array of bytes value.</param>
	public DateTime DecodeDate(byte[] bytes)
    {
		// Decoding happens outside the try block, so its errors are not turned into
		// InvalidFormatException.
		var str = this.DecodeString(bytes);
		try
		{
			// Only the first eight characters are read, and anything after them is ignored. Input
			// that is too short, input with non-digits, or an impossible month or day all end up
			// as InvalidFormatException, and the original exception is dropped.
			var year = int.Parse(str.Substring(0, 4));
			var month = int.Parse(str.Substring(4, 2));
			var date = int.Parse(str.Substring(6, 2));
			return new DateTime(year, month, date);
		}
		catch
		{
			throw new InvalidFormatException("Invalid IPTC date");
		}
	}

    /// <summary>
    /// Creates a data set with a string value from the record.
    /// </summary>
    /// <param name="record">IPTC record.</param>
    public IptcDataSet CreateStringDataSet(DataRecord record)
    {
        var value = this.DecodeString(record.Data());
        return new IptcDataSet(record.Record(), record.DataSet(), value);
    }

    /// <summary>
    /// Creates a data set with an integer value from the record.
    /// </summary>
    /// <param name="record">IPTC record.</param>
    public IptcDataSet CreateShortDataSet(DataRecord record)
    {
        // The unsigned value is widened to int, so it always falls in the range 0 to 65535.
        int value = this.DecodeUInt16(record.Data());
        return new IptcDataSet(record.Record(), record.DataSet(), value);
    }

	/// <summary>
	/// Creates a data set with a datetime value from the record.
	/// </summary>
	/// <param name="record">IPTC record.</param>
	public IptcDataSet CreateDateDataSet(DataRecord record)
    {
        var value = this.DecodeDate(record.Data());
        return new IptcDataSet(record.Record(), record.DataSet(), value);
    }

    /// <summary>
    /// Creates a data set with the binary value of the record.
    /// </summary>
    /// <param name="record">IPTC record.</param>
    public IptcDataSet CreateDataSet(DataRecord record)
    {
        // The raw bytes are stored without any decoding.
        return new IptcDataSet(record.Record(), record.DataSet(), record.Data());
	}
}
