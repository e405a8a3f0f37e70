/// <summary>
/// Converts between .NET strings and arrays of Unicode code points. ToCodePoints makes two passes
/// over the string, counting first and then filling an array of exactly that size. WriteUtf16Units
/// and ToUtf16String turn code points above 65535 back into surrogate pairs. Both passes apply the
/// same rule: a high surrogate counts only when the next char is a low surrogate, and any unpaired
/// surrogate is dropped, so counting and filling stay in step.
/// </summary>
internal sealed class CodePointConverter
{
	public static int[] CopyIntSlice(int[] source, int offset, int length)
	{
		int[] result = new int[length];
		for (int i = 0; i < length; i++)
		{
			result[i] = source[offset + i];
		}
		return result;
	}

	/// <summary>
	/// The destination needs room for up to two chars per code point; the return is the number of
	/// chars written, e.g. code points {65, 128512} give 3.
	/// </summary>
	public static int WriteUtf16Units(int[] codePoints, int count, char[] destination)
	{
		int written = 0;
		for (int i = 0; i < count; i++)
		{
			int codePoint = codePoints[i];
			if (codePoint > 65535)
			{
				string pair = char.ConvertFromUtf32(codePoint);
				destination[written] = pair[0];
				written++;
				destination[written] = pair[1];
				written++;
			}
			else
			{
				destination[written] = (char)codePoint;
				written++;
			}
		}
		return written;
	}

	public static string ToUtf16String(int[] codePoints, int offset, int count)
	{
		// Two chars per code point is the worst case; the string is cut to the chars actually
		// written.
		char[] chars = new char[count * 2];
		int written = 0;
		for (int i = 0; i < count; i++)
		{
			int codePoint = codePoints[i + offset];
			if (codePoint > 65535)
			{
				string pair = char.ConvertFromUtf32(codePoint);
				chars[written] = pair[0];
				written++;
				chars[written] = pair[1];
				written++;
			}
			else
			{
				chars[written] = (char)codePoint;
				written++;
			}
		}
		return new string(chars, 0, written);
	}

	public static int[] ToCodePoints(string text)
	{
		int[] codePoints = new int[CountCodePoints(text)];
		FillCodePoints(text, codePoints);
		return codePoints;
	}

	private static int CountCodePoints(string text)
	{
		int count = 0;
		bool pendingHigh = false;
		for (int i = 0; i < text.Length; i++)
		{
			char current = text[i];
			if (char.IsHighSurrogate(current))
			{
				pendingHigh = true;
			}
			else if (char.IsLowSurrogate(current))
			{
				if (pendingHigh)
				{
					pendingHigh = false;
					count++;
				}
			}
			else
			{
				pendingHigh = false;
				count++;
			}
		}
		return count;
	}

	private static void FillCodePoints(string text, int[] codePoints)
	{
		int index = 0;
		char current;
		bool pendingHigh;
		int position;
		char highSurrogate = '0';
		pendingHigh = false;
		for (position = 0; position < text.Length; position++)
		{
			current = text[position];
			if (char.IsHighSurrogate(current))
			{
				highSurrogate = current;
				pendingHigh = true;
			}
			else if (char.IsLowSurrogate(current))
			{
				if (pendingHigh)
				{
					pendingHigh = false;
					int combined = char.ConvertToUtf32(highSurrogate, current);
					codePoints[index] = combined;
					index++;
				}
			}
			else
			{
				pendingHigh = false;
				int single = current;
				codePoints[index] = single;
				index++;
			}
		}
	}
}
