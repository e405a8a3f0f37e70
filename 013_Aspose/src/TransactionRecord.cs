/// <summary>
/// Mutable holder for two longs, a decimal total, three strings and an enabled flag, each read and
/// written through same-named method pairs. Nothing is validated, start and end are not compared,
/// and the fields stay 0, null or false until set.
/// </summary>
internal sealed class TransactionRecord
{
	public TransactionRecord()
	{
	}

	private long start;

	private long end;

	private decimal total;

	public long Start()
	{
		return this.start;
	}

	public void Start(long value)
	{
		this.start = value;
	}

	public long End()
	{
		return this.end;
	}

	public void End(long value)
	{
		this.end = value;
	}

	public decimal Total()
	{
		return this.total;
	}

	public void Total(decimal value)
	{
		this.total = value;
	}

	private string label;

	public string Label()
	{
		return this.label;
	}

	public void Label(string value)
	{
		this.label = value;
	}

	private string description;

	public string Description()
	{
		return this.description;
	}

	public void Description(string value)
	{
		this.description = value;
	}

	private string code;

	public string Code()
	{
		return this.code;
	}

	public void Code(string value)
	{
		this.code = value;
	}

	private bool isEnabled;

	public bool IsEnabled()
	{
		return this.isEnabled;
	}

	public void IsEnabled(bool value)
	{
		this.isEnabled = value;
	}
}
