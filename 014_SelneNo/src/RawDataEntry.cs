/// <summary>
/// Mutable holder pairing a flags integer and a name with a raw byte array; the setters store
/// values without checks.
/// </summary>
internal sealed class RawDataEntry
{
	private int flags;

	private string name;

	private byte[] rawData;

	public int DwFlags
	{
		get
		{
			return flags;
		}
		set
		{
			flags = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public byte[] RawData
	{
		get
		{
			return rawData;
		}
		set
		{
			rawData = value;
		}
	}
}
