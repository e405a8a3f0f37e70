/// <summary>
/// Holds a set of boolean options.
/// </summary>
internal sealed class FlagSet2
{
	internal bool GetOption1()
	{
		return mOption1;
	}

	internal void SetOption1(bool value)
	{
		mOption1 = value;
	}

	internal bool GetOption2()
	{
		return mOption2;
	}

	internal void SetOption2(bool value)
	{
		mOption2 = value;
	}

	internal bool GetOption3()
	{
		return mOption3;
	}

	internal void SetOption3(bool value)
	{
		mOption3 = value;
	}

	internal bool GetOption4()
	{
		return mOption4;
	}

	internal void SetOption4(bool value)
	{
		mOption4 = value;
	}

	internal bool GetOption5()
	{
		return mOption5;
	}

	internal void SetOption5(bool value)
	{
		mOption5 = value;
	}

	/// <summary>
	/// Five independent flags, each false until its setter runs. Every getter and setter touches
	/// only its own field.
	/// </summary>
	bool mOption1;
	bool mOption2;
	bool mOption3;
	bool mOption4;
	bool mOption5;
}
