/// <summary>
/// Mutable holder for a year, a month, a zone text, an integer fraction and a sign flag, each
/// reached through its own get/set pair; setters store values unchecked, and unset fields read as
/// 0, null or false.
/// </summary>
internal sealed class FontRecord2
{
	private int year;

	private int month;

	private string zoneText;

	private int fraction;

	private bool isNegative;

	public FontRecord2()
	{
	}

	public int GetYear()
	{
		return this.year;
	}

	public void SetYear(int value)
	{
		this.year = value;
	}

	public int GetMonth()
	{
		return this.month;
	}

	public void SetMonth(int value)
	{
		this.month = value;
	}

	public string GetZoneText()
	{
		return this.zoneText;
	}

	public void SetZoneText(string value)
	{
		this.zoneText = value;
	}

	public int GetFraction()
	{
		return this.fraction;
	}

	public void SetFraction(int value)
	{
		this.fraction = value;
	}

	public bool GetIsNegative()
	{
		return this.isNegative;
	}

	public void SetIsNegative(bool value)
	{
		this.isNegative = value;
	}
}
