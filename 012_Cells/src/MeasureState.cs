/// <summary>
/// Stores width and height as integers in internal units, converting through UnitConverter3 on
/// every get and set, together with an anchor state. Setting a positive width or height while the
/// state is None switches it to Custom; zero or negative values leave the state unchanged. CopyFrom
/// and IsEquivalentTo both cover all three fields, comparing the stored integers.
/// </summary>
internal sealed class MeasureState
{
	internal int Width;

	internal int Height;

	internal Anchor2 State;

	internal MeasureState()
	{
		State = Anchor2.None;
	}

	public double GetWidth()
	{
		return UnitConverter3.Convert(Width);
	}

	public void SetWidth(double value)
	{
		if (value > 0.0 && State == Anchor2.None)
		{
			State = Anchor2.Custom;
		}
		Width = UnitConverter3.Convert(value);
	}

	public double GetHeight()
	{
		return UnitConverter3.Convert(Height);
	}

	public void SetHeight(double value)
	{
		if (value > 0.0 && State == Anchor2.None)
		{
			State = Anchor2.Custom;
		}
		Height = UnitConverter3.Convert(value);
	}

	public ExtendedState GetState()
	{
		return (ExtendedState)State;
	}

	public void SetState(ExtendedState value)
	{
		SetStateCode((Anchor2)value);
	}

	internal Anchor2 GetStateCode()
	{
		return State;
	}

	internal void SetStateCode(Anchor2 value)
	{
		State = value;
	}

	internal void CopyFrom(MeasureState source)
	{
		State = source.State;
		Height = source.Height;
		Width = source.Width;
	}

	internal bool IsEquivalentTo(MeasureState other)
	{
		if (State != other.State)
		{
			return false;
		}
		if (Height != other.Height)
		{
			return false;
		}
		if (Width != other.Width)
		{
			return false;
		}
		return true;
	}
}
