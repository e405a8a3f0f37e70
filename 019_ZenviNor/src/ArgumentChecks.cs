/*
 * Guards that throw before an operation continues: a group layer must be non-null and owned by the
 * given image, an image source owned by that image must not already appear among its nested items,
 * and an index must lie between zero and a maximum.
 */
using System;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

internal static class ArgumentChecks
{
	internal static void EnsureOwner(GroupLayer layer, PsdImage2 image)
	{
		if (layer == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923780822));
		}
		if (layer.GetOwner() != image)
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923780801));
		}
	}

	internal static void EnsureNotReferenced(ImageSource source, PsdImage2 image)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923780353));
		}
		if (source.GetOwner() == image)
		{
			int num = new NestedItemCollection(image).IndexOf(source);
			if (num >= 0)
			{
				throw new FormatException(string.Concat(ResourceStrings2.GetString(-923780412), num, ResourceStrings2.GetString(-923333581)));
			}
		}
	}

	internal static void CheckRange(int index, int maxIndex)
	{
		// Both ends are inclusive: with maxIndex 4, indices 0 through 4 pass and 5 throws.
		if (index < 0 || index > maxIndex)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923780478), index, ResourceStrings2.GetString(-923780457) + maxIndex);
		}
	}
}
