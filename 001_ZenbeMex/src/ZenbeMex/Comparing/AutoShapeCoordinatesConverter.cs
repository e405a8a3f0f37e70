/*
 * Shifts integer coordinates by a fixed signed offset, scaling by 1024 only when adding it, and
 * narrows long values to int by saturation.
 */
using ZenbeMex.Fields;
namespace ZenbeMex.Comparing
{
	internal static class AutoShapeCoordinatesConverter
	{
		internal static int RemoveOffset(int value, bool useNegativeOffset)
		{
			return value - (useNegativeOffset ? -251658240 : 251658240);
		}

		internal static int ScaleAndAddOffset(int value, bool useNegativeOffset)
		{
			return value * 1024 + (useNegativeOffset ? -251658240 : 251658240);
		}

		/// <summary>
		/// For example, 3000000000 returns int.MaxValue.
		/// </summary>
		internal static int ClampToInt(long value)
		{
			if (value >= -2147483648L)
			{
				if (value <= 2147483647L)
				{
					return (int)value;
				}
				return int.MaxValue;
			}
			return int.MinValue;
		}
	}
}
