/// <summary>
/// Holds six strings that are set once by the constructor. Each has a public getter and a private
/// setter with the same name, so code outside the class cannot change the values after
/// construction.
/// </summary>
internal sealed class AddressRecord
{
	private string part1;
	private string part2;
	private string part3;
	private string part4;
	private string part5;
	private string part6;

	/// <summary>
	/// Each argument is stored exactly as given, including null. Nothing is checked, trimmed or
	/// copied.
	/// </summary>
	public AddressRecord(string part1, string part2, string part3, string part4, string part5, string part6)
	{
		this.Part1(part1);
		this.Part2(part2);
		this.Part3(part3);
		this.Part4(part4);
		this.Part5(part5);
		this.Part6(part6);
	}

	public string Part1()
	{
		return this.part1;
	}

	private void Part1(string value)
	{
		this.part1 = value;
	}

	public string Part2()
	{
		return this.part2;
	}

	private void Part2(string value)
	{
		this.part2 = value;
	}

	public string Part3()
	{
		return this.part3;
	}

	private void Part3(string value)
	{
		this.part3 = value;
	}

	public string Part4()
	{
		return this.part4;
	}

	private void Part4(string value)
	{
		this.part4 = value;
	}

	public string Part5()
	{
		return this.part5;
	}

	private void Part5(string value)
	{
		this.part5 = value;
	}

	public string Part6()
	{
		return this.part6;
	}

	private void Part6(string value)
	{
		this.part6 = value;
	}
}
