using ZenviNor.FileFormats.Cad;
using System;

namespace ZenviNor.Extensions
{
	/// <summary>Extension methods for the <see cref="FileFormat"/> class.</summary>
	public static class FileFormatExtensions
	{
		/// <summary>
		/// Determines whether single format is defined for the <paramref name="fileFormat"/> argument.
		/// </summary>
		/// <param name="fileFormat">An enumeration constant to test.</param>
		/// <returns>true if one single format is defined for the <paramref name="fileFormat"/>; false if not.</returns>
		public static bool IsSingleFormatDefined(this FileFormat fileFormat)
		{
			// The sign is dropped so a negative value is judged by its magnitude; Math.Abs throws
			// OverflowException for int.MinValue.
			var currentFileFormat = Math.Abs((int)fileFormat);
			// Shifts right until one bit is left; an odd value above one means a second bit was
			// set. Example: 8 goes 8, 4, 2, 1 and passes, while 6 goes 6, 3 and stops.
			for (; currentFileFormat > 1; currentFileFormat >>= 1)
			{
				if (currentFileFormat % 2 != 0)
					break;
			}
			// Zero also passes, so an empty value counts as a single format.
			return (currentFileFormat <= 1);
		}
	}
}
