/*
 * Static helpers for rounding up, aligning and copying streams, converting between DateTime and a
 * tick count offset by a fixed amount, and checking strings for text.
 */
using System;
using System.IO;

internal sealed class ValueHelpers
{
	/// <summary>
	/// Rounds the quotient up whenever a remainder is left: 10 by 4 gives 2 with remainder 2, so 3.
	/// </summary>
	public static long CeilDivide(long value, int divisor)
	{
		long result = value / divisor;
		if (value % divisor != 0)
		{
			result++;
		}
		return result;
	}

	/// <summary>
	/// Rounding 10 to a multiple of 4 gives 12; an exact multiple stays unchanged.
	/// </summary>
	public static long RoundUpToMultiple(long value, int multiple)
	{
		return CeilDivide(value, multiple) * multiple;
	}

	/// <summary>
	/// Extends the stream with SetLength when the aligned position lies past its end, so the
	/// position never points beyond the stream.
	/// </summary>
	public static void AlignStream(Stream stream, int alignment)
	{
		long position = RoundUpToMultiple(stream.Position, alignment);
		if (stream.Length < position)
		{
			stream.SetLength(position);
		}
		stream.Position = position;
	}

	/// <summary>
	/// Copies in 4096-byte chunks from the source's current position until Read returns 0; neither
	/// stream is closed or rewound.
	/// </summary>
	public static void CopyStream(Stream source, Stream destination)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188223785));
		}
		if (destination == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188223784));
		}
		byte[] buffer = new byte[4096];
		while (true)
		{
			int read = source.Read(buffer, 0, buffer.Length);
			if (read <= 0)
			{
				break;
			}
			destination.Write(buffer, 0, read);
		}
	}

	/// <summary>
	/// A negative count, or a DateTime earlier than the offset, raises ArgumentOutOfRangeException
	/// with paramName; results are UTC.
	/// </summary>
	public static DateTime FromFileTime(long fileTime, string paramName)
	{
		if (fileTime < 0)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
		return new DateTime(fileTime + 504911232000000000L, DateTimeKind.Utc);
	}

	public static long ToFileTime(DateTime value, string paramName)
	{
		long fileTime = value.Ticks - 504911232000000000L;
		if (fileTime < 0)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
		return fileTime;
	}

	/// <summary>
	/// False for null and for an empty string; whitespace counts as text.
	/// </summary>
	public static bool HasText(string value)
	{
		if (value != null)
		{
			return value.Length > 0;
		}
		return false;
	}

	public static void RequireNonEmpty(string value, string paramName)
	{
		if (!HasText(value))
		{
			throw new ArgumentException(StringPool.Lookup(-187851637), paramName);
		}
	}
}
