/*
 * Helpers for text layout and for measuring drawn text. TrimTrailing and IsBlank drop trailing
 * layouts whose text matches one of several blank markers. MeasureText renders a string onto a
 * transparent image sized to its measured extent. It then calls GetBounds, which scans the canvas
 * through a DualStrokeGroup and turns the group's results into a rectangle.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class RenderBoundsHelper
{
	public static List<TextLayout6> TrimTrailing(List<TextLayout6> a)
	{
		// Works on a copy, so the caller's list is left unchanged.
		List<TextLayout6> list = new List<TextLayout6>(a);
		// The condition index > 0 always keeps the first element: [A, blank, blank] becomes [A],
		// and [blank] stays [blank].
		for (int index = a.Count - 1; index > 0 && IsBlank(a[index]); index--)
		{
			list.RemoveAt(index);
		}
		return list;
	}

	public static bool IsBlank(TextLayout6 a)
	{
		string text = a.GetText();
		if (!(text == ResourceStrings2.GetString(-923334665)))
		{
			if (!(text == ResourceStrings2.GetString(-923330462)) && !(text == ResourceStrings2.GetString(-923330448)) && !(text == ResourceStrings2.GetString(-923330412)))
			{
				// The last check matches the single control character U+0003.
				char c = '\u0003';
				string value = c.ToString();
				return text == value;
			}
			return true;
		}
		return true;
	}

	public static Rectangle GetBounds(RasterCanvas a, Color b)
	{
		DualStrokeGroup group = new DualStrokeGroup(a, b.ToArgb());
		TileWriter2.WriteTiles(a.GetImageBounds(), group, null);
		// If the group can't finish, the rectangle falls back to (0, 0) through the image's bottom
		// and right edges. Otherwise, with top 2, left 3, bottom 10 and right 8, the result is
		// Rectangle(3, 2, 5, 8).
		int top = (group.CanFinish() ? group.GetSecondaryFirst() : 0);
		int left = (group.CanFinish() ? group.GetSecondarySecond() : 0);
		int bottom = ((!group.CanFinish()) ? a.GetImageBounds().Bottom : group.GetPrimaryFirst());
		int right = (group.CanFinish() ? group.GetPrimarySecond() : a.GetImageBounds().Right);
		return new Rectangle(left, top, right - left, bottom - top);
	}

	public static Rectangle MeasureText(string a, FontSpec b)
	{
		SizeF sizeF = CommandRecorder.MeasureStringSize(b, a);
		// Convert.ToInt32 rounds to the nearest integer, and Math.Max keeps both sides at least 1:
		// a measured width of 0.4 becomes 0 and then 1.
		int width = Math.Max(1, Convert.ToInt32(sizeF.Width));
		int height = Math.Max(1, Convert.ToInt32(sizeF.Height));
		// The image is disposed only after GetBounds has produced the rectangle.
		using (LazyImageSource image = new LazyImageSource(null, width, height))
		{
			CommandRecorder recorder = new CommandRecorder(image);
			recorder.Clear2(Color.Transparent);
			recorder.DrawStringWithMetrics(a, b, new ColorWrapper(Color.Red), 0f, 0f);
			return GetBounds(image, Color.Transparent);
		}
	}
}
