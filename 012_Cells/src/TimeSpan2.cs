/// <summary>
/// Holds X, Y and a Value. GetMinutes divides Value by 60000, so 90000 gives 1.5, and IsSameAs is
/// true only when all three fields match.
/// </summary>
internal sealed class TimeSpan2
{
	internal int X;
	internal int Y;
	internal int Value;
	internal double GetMinutes()
	{
		return (double)Value / 60000.0;
	}
	internal void SetMinutes(double value)
	{
		// The int cast truncates toward zero, so 1.5 stores 90000 but 0.00001 stores 0.
		Value = (int)(value * 60000.0);
	}
	internal void CopyFrom(TimeSpan2 anotherPoint)
	{
		X = anotherPoint.X;
		Y = anotherPoint.Y;
		Value = anotherPoint.Value;
	}
	internal bool IsSameAs(TimeSpan2 anotherPoint)
	{
		bool result;
		if (X != anotherPoint.X)
		{
			result = false;
		}
		else
		{
			if (Y != anotherPoint.Y)
			{
				result = false;
			}
			else
			{
				if (Value != anotherPoint.Value)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
		}
		return result;
	}
}
