/*
 * Cuts each subpath of a source geometry into dashes that follow a repeating dash/gap length
 * pattern, and writes them to a target geometry. The constructor checks and copies the pattern.
 * ApplyOffset folds the offset into one period, and FindSegment turns it into the starting index
 * and the length left in that entry. The override walks every subpath from that phase, and AddDash
 * trims each dash by the optional insets before handing it to the cursor.
 */
using System;

internal sealed class DashPattern : CollisionTester
{
	private float[] _pattern;

	private int _count;

	private float _offset;

	private float _length;

	private float _firstSegment;

	private int _firstIndex;

	private float? _startInset;

	private float? _endInset;

	public DashPattern(float[] pattern, int count, float offset, float? startInset = default(float?), float? endInset = default(float?))
	{
		if (pattern == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922953552), ResourceStrings2.GetString(-922953595));
		}
		// Count must be even and at least 2, so entries pair up as dash then gap; only the first
		// count entries are used.
		if (count <= 1 || (count & 1) != 0 || count > pattern.Length)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922953623), ResourceStrings2.GetString(-922953636));
		}
		_startInset = startInset;
		_endInset = endInset;
		_pattern = new float[count];
		_count = count;
		float total = 0f;
		for (int j = 0; j < count; j++)
		{
			if (pattern[j] < 0f)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-922953695), ResourceStrings2.GetString(-922953725));
			}
			_pattern[j] = pattern[j];
			total += pattern[j];
		}
		if (total <= 0f || !MathUtil2.bznv(offset) || !MathUtil2.bznv(total))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922953720));
		}
		ApplyOffset(offset, total);
	}

	public override bool __nb5f8f3c1fdc32b006662cbfe(PathGeometry2 target, PathGeometry2 source, StrokeStyle style, FloatRect2 bounds)
	{
		if (_firstSegment < 0f)
		{
			return false;
		}
		PathCursor cursor = new PathCursor(source, false);
		float dashCount = 0f;
		float[] pattern = _pattern;
		bool dashDrawn;
		do
		{
			// When bnji() is true, the first piece is not drawn here but appended after the walk,
			// joined to the previous dash only if the last step drew one.
			bool skipFirst = cursor.bnji();
			dashDrawn = false;
			float segmentLength = cursor.bnjg();
			int index = _firstIndex;
			// Dashes are estimated as the segment length times the pairs per period, divided by
			// the period length. With period 1 and count 2, a 1000-long segment adds 1000; past
			// one million, target.blxf() is called and false is returned.
			dashCount += segmentLength * (_count >> 1) / _length;
			if (dashCount > 1E+06f)
			{
				target.blxf();
				return false;
			}
			double position = 0.0;
			double dashLength = _firstSegment;
			while (position < segmentLength)
			{
				dashDrawn = false;
				if (IsDash(index) && dashLength > 0.0 && !skipFirst)
				{
					dashDrawn = true;
					AddDash(cursor, (float)position, (float)(position + dashLength), target, true, source.blwq());
				}
				position += dashLength;
				skipFirst = false;
				index++;
				if (index == _count)
				{
					index = 0;
				}
				dashLength = pattern[index];
			}
			if (cursor.bnji() && IsDash(_firstIndex) && _firstSegment > 0f)
			{
				AddDash(cursor, 0f, _firstSegment, target, !dashDrawn, source.blwq());
			}
		}
		while (cursor.bnjj());
		return true;
	}

	private bool AddDash(PathCursor cursor, float start, float end, PathGeometry2 target, bool connect, GeometryType type)
	{
		if (type != GeometryType.Closed)
		{
			end = Math.Min(end, cursor.bnjg());
			// Only negative insets shrink a dash, by their absolute value; null or non-negative
			// insets count as zero.
			float startInset = (_startInset.HasValue ? _startInset.Value < 0f : false) ? Math.Abs(_startInset.Value) : 0f;
			float endInset = (_endInset.HasValue ? _endInset.Value < 0f : false) ? Math.Abs(_endInset.Value) : 0f;
			float remaining = end - start - startInset - endInset;
			float minimum = 0.01f;
			if (remaining >= minimum)
			{
				start += startInset;
				end -= endInset;
			}
			else
			{
				// When the dash is too short after insets, it collapses to a 0.01 piece from the
				// midpoint: start 2, end 2.005 becomes 2.0025 to 2.0125.
				start += (end - start) / 2f;
				end = start + minimum;
			}
			if (end + endInset > cursor.bnjg())
			{
				return false;
			}
			if (startInset > 0f || endInset > 0f)
			{
				connect = true;
			}
		}
		return cursor.bnjh(start, end, target, connect);
	}

	private static bool IsDash(int index)
	{
		// Bit 0 of ~index lands in the sign bit, so this is true for even indices: entries 0, 2, 4
		// are dashes and odd entries are gaps.
		return ~index << 31 != 0;
	}

	private static float FindSegment(float[] pattern, float offset, out int index, int count)
	{
		// With pattern {4, 2} and offset 5, the 4 is used up and 1 is left inside entry 1, so
		// index becomes 1 and 1 is returned; offset 4 gives index 0 with 0 left.
		for (int i = 0; i < count; i++)
		{
			if (offset > pattern[i])
			{
				offset -= pattern[i];
				continue;
			}
			index = i;
			return pattern[i] - offset;
		}
		index = 0;
		return pattern[0];
	}

	private void ApplyOffset(float offset, float total)
	{
		_length = total;
		// A negative offset counts back from the period end: with total 6, -2 and -8 both become
		// 4, and -12 wraps to 0 through the equality check.
		if (offset < 0f)
		{
			offset = 0f - offset;
			if (offset > total)
			{
				offset %= total;
			}
			offset = total - offset;
			if (offset == total)
			{
				offset = 0f;
			}
		}
		else if (offset >= total)
		{
			offset %= total;
		}
		_offset = offset;
		_firstSegment = FindSegment(_pattern, _offset, out var index, _count);
		_firstIndex = index;
	}
}
