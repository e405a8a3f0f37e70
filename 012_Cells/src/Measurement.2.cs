/// <summary>
/// Holds a size as a raw integer plus an auto flag that starts true; inches convert through
/// UnitConverter3.msu, with the set truncating toward zero, and equality compares both fields.
/// </summary>
internal sealed class Measurement
{
	private bool isAuto = true;

	internal int RawSize;

	internal bool GetIsAuto()
	{
		return isAuto;
	}

	internal void SetIsAuto(bool value)
	{
		isAuto = value;
	}

	internal double GetInches()
	{
		return (double)RawSize / UnitConverter3.msu;
	}

	internal void SetInches(double value)
	{
		RawSize = (int)(value * UnitConverter3.msu);
	}

	internal void CopyFrom(Measurement other)
	{
		isAuto = other.isAuto;
		RawSize = other.RawSize;
	}

	internal bool IsEqualTo(Measurement other)
	{
		if (isAuto != other.isAuto)
		{
			return false;
		}
		if (RawSize != other.RawSize)
		{
			return false;
		}
		return true;
	}
}
