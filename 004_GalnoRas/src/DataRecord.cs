/// <summary>
/// Holds one record with its record number, data-set number, declared length and raw bytes.
/// </summary>
internal sealed class DataRecord
{
	byte dataSet;
	byte record;
	int length;
	byte[] data;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="DataRecord"/> class.
	/// </summary>
	/// <param name="record">The record.</param>
	/// <param name="dataSet">The dataSet.</param>
	/// <param name="length">The length.</param>
	/// <param name="data">Value of record data</param>
	/// <exception cref="System.ArgumentNullException">data is null.</exception>
	public DataRecord(byte record, byte dataSet, int length, byte[] data)
	{
		Guard.ThrowIfNull(data, "data");
		this.record = record;
		this.dataSet = dataSet;
		// The length is stored as given and is not checked against data.Length.
		this.length = length;
		this.data = data;
	}
	
	public byte DataSet()
	{
		return dataSet;
	}
	
	public void SetDataSet(byte dataSet)
	{
		this.dataSet = dataSet;
	}
	
	public byte Record()
	{
		return record;
	}
	
	public void SetRecord(byte record)
	{
		this.record = record;
	}
	
	public int Length()
	{
		return length;
	}
	
	public void SetLength(int length)
	{
		this.length = length;
	}
	
	public byte[] Data()
	{
		return data;
	}
	
	public void SetData(byte[] data)
	{
		this.data = data;
	}
	
	public override string ToString()
	{
		// The data bytes are left out, so only the three header values are printed.
		return string.Format("record: {0}, dataSet: {1}, length: {2}", Record(), DataSet(), Length());
	}
}
