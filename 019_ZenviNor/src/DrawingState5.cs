/// <summary>
/// Holds three resampler states and fifteen integer slots behind plain get and set pairs, with no
/// checks or coupling between them. The constructor gives each resampler slot its own new
/// ResamplerState, so a fresh instance never returns null from the three resampler getters until a
/// setter stores null. The integer slots start at zero and keep whatever a caller writes, negative
/// values included. No accessor has side effects, so callers may read and write the slots in any
/// order.
/// </summary>
internal sealed class DrawingState5
{
	private ResamplerState firstResampler;

	private ResamplerState secondResampler;

	private ResamplerState thirdResampler;

	private int value1;

	private int value2;

	private int value3;

	private int value4;

	private int value5;

	private int value6;

	private int value7;

	private int value8;

	private int value9;

	private int value10;

	private int value11;

	private int value12;

	private int value13;

	private int value14;

	private int value15;

	/// <summary>
	/// Each resampler slot gets a separate instance, so changing the state returned by one getter
	/// never affects the other two.
	/// </summary>
	public DrawingState5()
	{
		SetFirstResampler(new ResamplerState());
		SetSecondResampler(new ResamplerState());
		SetThirdResampler(new ResamplerState());
	}

	public ResamplerState GetFirstResampler()
	{
		return this.firstResampler;
	}

	/// <summary>
	/// The stored reference is shared with the caller, not copied, so later changes to that object
	/// are seen through this holder.
	/// </summary>
	public void SetFirstResampler(ResamplerState value)
	{
		firstResampler = value;
	}

	public ResamplerState GetSecondResampler()
	{
		return this.secondResampler;
	}

	public void SetSecondResampler(ResamplerState value)
	{
		secondResampler = value;
	}

	public ResamplerState GetThirdResampler()
	{
		return this.thirdResampler;
	}

	public void SetThirdResampler(ResamplerState value)
	{
		thirdResampler = value;
	}

	public int GetValue1()
	{
		return this.value1;
	}

	public void SetValue1(int value)
	{
		value1 = value;
	}

	public int GetValue2()
	{
		return this.value2;
	}

	public void SetValue2(int value)
	{
		value2 = value;
	}

	public int GetValue3()
	{
		return this.value3;
	}

	public void SetValue3(int value)
	{
		value3 = value;
	}

	public int GetValue4()
	{
		return this.value4;
	}

	public void SetValue4(int value)
	{
		value4 = value;
	}

	public int GetValue5()
	{
		return this.value5;
	}

	public void SetValue5(int value)
	{
		value5 = value;
	}

	public int GetValue6()
	{
		return this.value6;
	}

	public void SetValue6(int value)
	{
		value6 = value;
	}

	public int GetValue7()
	{
		return this.value7;
	}

	public void SetValue7(int value)
	{
		value7 = value;
	}

	public int GetValue8()
	{
		return this.value8;
	}

	public void SetValue8(int value)
	{
		value8 = value;
	}

	public int GetValue9()
	{
		return this.value9;
	}

	public void SetValue9(int value)
	{
		value9 = value;
	}

	public int GetValue10()
	{
		return this.value10;
	}

	public void SetValue10(int value)
	{
		value10 = value;
	}

	public int GetValue11()
	{
		return this.value11;
	}

	public void SetValue11(int value)
	{
		value11 = value;
	}

	public int GetValue12()
	{
		return this.value12;
	}

	public void SetValue12(int value)
	{
		value12 = value;
	}

	public int GetValue13()
	{
		return this.value13;
	}

	public void SetValue13(int value)
	{
		value13 = value;
	}

	public int GetValue14()
	{
		return this.value14;
	}

	public void SetValue14(int value)
	{
		value14 = value;
	}

	public int GetValue15()
	{
		return this.value15;
	}

	public void SetValue15(int value)
	{
		value15 = value;
	}
}
