/*
 * Turns a path's drawing commands into a flat, indexed sequence of points that each carry a flag
 * byte, and reads that sequence back by index range, by run or by span. SegmentEnumerable walks
 * the commands through a PathCommandCursor and emits PathSegment points. NextRun groups
 * consecutive points into a SegmentRun and splits it into RunSpans wherever the low three flag
 * bits change. ReadNextRun and ReadNextSegment share the currentRun cursor, so spans always belong
 * to the run last returned, and Reset rewinds that cursor. ReadNextRunTo replays a run's commands
 * into a PathBuilder5.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class PathSegmentReader : IDisposable
{
	private readonly PathGeometry2 geometry;

	/// <summary>
	/// Run last returned by ReadNextRun; it is null before the first call and after Reset, which
	/// makes ReadNextSegment return 0.
	/// </summary>
	private SegmentRun currentRun;

	/// <summary>
	/// Filled on the first GetRunCount call. That call walks its own chain from a fresh enumerator
	/// and does not move currentRun.
	/// </summary>
	private int? runCount;

	public PathSegmentReader(PathBuilder5 builder)
	{
		geometry = new PathGeometry2();
		if (builder != null && builder.GetPath() != null)
		{
			geometry.blxi(builder.GetPath());
		}
	}

	public int GetTotalCount()
	{
		return geometry.blww() + PathEncoder.drlw(geometry, SegmentKind.cne);
	}

	public int GetRunCount()
	{
		if (!runCount.HasValue)
		{
			int num = 0;
			SegmentRun run = NextRun(null);
			while (!run.GetIsEnd())
			{
				num++;
				run = NextRun(run);
			}
			runCount = num;
		}
		return runCount.Value;
	}

	public void Dispose()
	{
	}

	/// <summary>
	/// Indices are inclusive and count from the start of the whole sequence; points[0] receives
	/// index startIndex. Example: startIndex 2 and endIndex 4 skip two segments, fill slots 0 to 2
	/// and return 3. An inverted or out-of-range pair returns 0 without writing, but a range longer
	/// than the arrays throws first.
	/// </summary>
	public int ReadRange(ref Offset2D[] points, ref byte[] flags, int startIndex, int endIndex)
	{
		if (points == null || flags == null)
		{
			throw new NullReferenceException();
		}
		if (points.Length != flags.Length || endIndex - startIndex + 1 > points.Length)
		{
			throw new ArgumentException();
		}
		if (startIndex > endIndex || startIndex < 0 || startIndex >= GetTotalCount() || endIndex < 0 || endIndex >= GetTotalCount())
		{
			return 0;
		}
		SegmentEnumerable segments = new SegmentEnumerable(geometry);
		int num = 0;
		IEnumerator<PathSegment> enumerator = segments.GetEnumerator();
		while (num < startIndex && enumerator.MoveNext())
		{
			num++;
		}
		PathSegment current;
		while (num <= endIndex && enumerator.MoveNext())
		{
			current = enumerator.Current;
			points[num - startIndex] = current.GetPoint();
			flags[num - startIndex] = current.GetFlags();
			num++;
		}
		return num - startIndex;
	}

	public int ReadAll(ref Offset2D[] points, ref byte[] flags)
	{
		if (points == null || flags == null)
		{
			throw new NullReferenceException();
		}
		if (points.Length != flags.Length)
		{
			throw new ArgumentException();
		}
		if (GetTotalCount() == 0)
		{
			return 0;
		}
		// Reads as many points as the arrays hold, up to the path's total count, starting from
		// index 0.
		return ReadRange(ref points, ref flags, 0, Math.Min(points.Length, GetTotalCount()) - 1);
	}

	/// <summary>
	/// Returns true at the first command of kind cne, cmh or ear; an empty path, or one with only
	/// other kinds, gives false.
	/// </summary>
	public bool HasCurves()
	{
		PathGeometry2.PathCommandCursor cursor = new PathGeometry2.PathCommandCursor(geometry);
		Vector22[] points = new Vector22[4];
		SegmentKind segmentKind = cursor.blzm(points);
		while (segmentKind != SegmentKind.gax)
		{
			if (segmentKind == SegmentKind.cne || segmentKind == SegmentKind.cmh || segmentKind == SegmentKind.ear)
			{
				return true;
			}
			segmentKind = cursor.blzm(points);
		}
		return false;
	}

	/// <summary>
	/// Returns the next span of the run last read by ReadNextRun, with its inclusive bounds and the
	/// flag it carries. Neighbouring spans share an end point: for flags 0,1,3,3,3 at indices 0 to
	/// 4, the spans are 0 to 1 with flag 1 (length 2) and 1 to 4 with flag 3 (length 4). Returns 0
	/// before any run, at the end sentinel, and once the spans run out.
	/// </summary>
	public int ReadNextSegment(out byte flag, out int start, out int end)
	{
		flag = 0;
		start = 0;
		end = 0;
		if (currentRun == null)
		{
			return 0;
		}
		if (currentRun.GetIsEnd())
		{
			return 0;
		}
		if (!currentRun.GetRuns().MoveNext())
		{
			return 0;
		}
		SegmentRun.RunSpan span = currentRun.GetRuns().Current;
		flag = span.GetFlag();
		start = span.GetStart();
		end = span.GetEnd();
		return end - start + 1;
	}

	/// <summary>
	/// Once the end sentinel is reached, every later call returns 0 with isClosed true, because
	/// NextRun hands the sentinel back unchanged.
	/// </summary>
	public int ReadNextRun(out int start, out int end, out bool isClosed)
	{
		currentRun = NextRun(currentRun);
		if (currentRun.GetIsEnd())
		{
			start = 0;
			end = 0;
			isClosed = true;
			return 0;
		}
		start = currentRun.GetStartIndex();
		end = currentRun.GetEndIndex();
		isClosed = currentRun.GetIsClosed();
		return end - start + 1;
	}

	public int ReadNextRunTo(PathBuilder5 builder, out bool isClosed)
	{
		int startIndex = default(int);
		int endIndex = default(int);
		int num = ReadNextRun(out startIndex, out endIndex, out isClosed);
		if (num > 0)
		{
			builder.Flatten();
			int num2 = 0;
			PathGeometry2.PathCommandCursor cursor = new PathGeometry2.PathCommandCursor(geometry);
			Vector22[] array = new Vector22[4];
			int num3 = 0;
			SegmentKind segmentKind;
			// Each skipped command advances the count by a fixed amount: cll 0, uog and cmi 1, cmh
			// 2, cne and ear 3. If the count overshoots startIndex, the run cannot be aligned and
			// 0 is returned.
			while (num2 < startIndex)
			{
				segmentKind = cursor.blzm(array);
				if (segmentKind == SegmentKind.gax)
				{
					return 0;
				}
				switch (segmentKind)
				{
				case SegmentKind.cll:
					num3 = 0;
					break;
				case SegmentKind.uog:
				case SegmentKind.cmi:
					num3 = 1;
					break;
				case SegmentKind.cmh:
					num3 = 2;
					break;
				case SegmentKind.cne:
				case SegmentKind.ear:
					num3 = 3;
					break;
				}
				num2 += num3;
			}
			if (num2 != startIndex)
			{
				return 0;
			}
			// Example: for commands uog, cmi, cmi, uog, ear and a run from 3 to 6, the first three
			// commands are skipped, then uog goes through blxj (count 4) and ear through blxm
			// (count 7), which ends the loop.
			while (num2 <= endIndex)
			{
				segmentKind = cursor.blzm(array);
				if (segmentKind == SegmentKind.gax)
				{
					return 0;
				}
				switch (segmentKind)
				{
				case SegmentKind.cll:
					num3 = 0;
					break;
				case SegmentKind.uog:
					builder.GetPath().blxj(array[0].cdkt, array[0].cdku);
					num3 = 1;
					break;
				case SegmentKind.cmi:
					builder.GetPath().blxk(array[1].cdkt, array[1].cdku);
					num3 = 1;
					break;
				case SegmentKind.cmh:
					num3 = 2;
					break;
				case SegmentKind.cne:
				{
					Offset2D[] array2 = PathEncoder.drlv(new Offset2D[3]
					{
						GeometryConverters2.ToPoint(array[0]),
						GeometryConverters2.ToPoint(array[1]),
						GeometryConverters2.ToPoint(array[2])
					});
					builder.GetPath().blxm(GeometryConverters2.ToFloatPoint(array2[1]), GeometryConverters2.ToFloatPoint(array2[2]), GeometryConverters2.ToFloatPoint(array2[3]));
					num3 = 3;
					break;
				}
				case SegmentKind.ear:
					builder.GetPath().blxm(array[1], array[2], array[3]);
					num3 = 3;
					break;
				}
				num2 += num3;
			}
			// Returns 0 unless blww on the builder's path equals the run length.
			if (builder.GetPath().blww() != endIndex - startIndex + 1)
			{
				return 0;
			}
			// A cll command directly after the run also makes the rebuilt path call blxn.
			segmentKind = cursor.blzm(array);
			if (segmentKind == SegmentKind.cll)
			{
				builder.GetPath().blxn();
			}
		}
		return num;
	}

	/// <summary>
	/// The next ReadNextRun starts again from the first run; the cached run count is kept.
	/// </summary>
	public void Reset()
	{
		currentRun = null;
	}

	private static Offset2D ToOffset(Vector22 vector)
	{
		Vector22 source = vector;
		return new Offset2D(source.cdkt, vector.cdku);
	}

	/// <summary>
	/// Continues the previous run's enumerator, so runs must be requested in order; a null previous
	/// starts a new pass over the geometry.
	/// </summary>
	private SegmentRun NextRun(SegmentRun previous)
	{
		List<SegmentRun.RunSpan> list = new List<SegmentRun.RunSpan>();
		IEnumerator<PathSegment> enumerator;
		int num;
		if (previous == null)
		{
			enumerator = new SegmentEnumerable(geometry).GetEnumerator();
			num = -1;
		}
		else
		{
			if (previous.GetIsEnd())
			{
				return previous;
			}
			enumerator = previous.GetSegments();
			// The previous run's loop already consumed the point at endIndex + 1, so counting
			// resumes after it. Example: a run ending at 2 leaves num at 3, the next nonzero point
			// is found at 4, and the decrement below starts the new run at 3.
			num = previous.GetEndIndex() + 1;
		}
		bool flag = false;
		while (enumerator.MoveNext())
		{
			num++;
			if ((enumerator.Current.GetFlags() & 7) != 0)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			return SegmentRun.CreateEnd();
		}
		// Backs up to include the point just before the first nonzero one, unless that point is
		// index 0.
		if (num > 0)
		{
			num--;
		}
		// num2 tracks the last point in the run, num3 the start of the span being built and b that
		// span's flag; when the flag changes, the new span begins at the last point of the old
		// one.
		int num2 = num + 1;
		bool flag2 = false;
		byte b = (byte)(enumerator.Current.GetFlags() & 7);
		int num3 = num;
		while (enumerator.MoveNext())
		{
			byte b2 = (byte)(enumerator.Current.GetFlags() & 7);
			if (b2 != b)
			{
				list.Add(new SegmentRun.RunSpan(num3, num2, b));
				num3 = num2;
			}
			// A point whose low bits are 0 ends the run without being counted in it.
			if (b2 == 0)
			{
				break;
			}
			// isClosed ends up as the 0x80 bit of the last point counted into the run.
			flag2 = (enumerator.Current.GetFlags() & 0x80) == 128;
			num2++;
			b = b2;
		}
		// Adds the final span, for example when the enumeration ended inside the run.
		if (num2 > num3)
		{
			list.Add(new SegmentRun.RunSpan(num3, num2, b));
		}
		return new SegmentRun(enumerator, list.GetEnumerator(), num, num2, flag2);
	}

	/// <summary>
	/// Lazily converts cursor commands into PathSegment points, keeping at least two buffered.
	/// </summary>
	private sealed class SegmentEnumerable : IEnumerable<PathSegment>, IEnumerable
	{
		private readonly PathGeometry2.PathCommandCursor cursor;

		private readonly Vector22[] points = new Vector22[4];

		private readonly List<PathSegment> buffer = new List<PathSegment>(4);

		public SegmentEnumerable(PathGeometry2 geometry)
		{
			cursor = new PathGeometry2.PathCommandCursor(geometry);
		}

		public IEnumerator<PathSegment> GetEnumerator()
		{
			FillBuffer();
			while (buffer.Count > 0)
			{
				PathSegment segment = buffer[0];
				buffer.RemoveAt(0);
				yield return segment;
				// Refilling while one segment remains lets a cll read next set the 0x80 bit on
				// that segment before it is yielded.
				if (buffer.Count <= 1)
				{
					FillBuffer();
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// uog adds points[0] with flag 0 and cmi adds points[1] with flag 1. cne goes through
		/// PathEncoder.drlv and, like ear, adds points 1 to 3 with flag 3. cmh adds nothing.
		/// </summary>
		private void FillBuffer()
		{
			while (buffer.Count < 2)
			{
				SegmentKind segmentKind = cursor.blzm(points);
				if (segmentKind == SegmentKind.gax)
				{
					break;
				}
				switch (segmentKind)
				{
				case SegmentKind.cll:
					// A cll before any point has been buffered has nothing to mark and is ignored.
					if (buffer.Count > 0)
					{
						PathSegment last = buffer[buffer.Count - 1];
						last.SetFlags((byte)(last.GetFlags() | 0x80));
					}
					break;
				case SegmentKind.uog:
				{
					PathSegment segment = new PathSegment();
					segment.SetPoint(ToOffset(points[0]));
					segment.SetFlags(0);
					buffer.Add(segment);
					break;
				}
				case SegmentKind.cmi:
				{
					PathSegment segment = new PathSegment();
					segment.SetPoint(ToOffset(points[1]));
					segment.SetFlags(1);
					buffer.Add(segment);
					break;
				}
				case SegmentKind.cne:
				{
					Offset2D[] converted = PathEncoder.drlv(new Offset2D[3]
					{
						GeometryConverters2.ToPoint(points[0]),
						GeometryConverters2.ToPoint(points[1]),
						GeometryConverters2.ToPoint(points[2])
					});
					for (int i = 1; i < 4; i++)
					{
						PathSegment segment = new PathSegment();
						segment.SetPoint(converted[i]);
						segment.SetFlags(3);
						buffer.Add(segment);
					}
					break;
				}
				case SegmentKind.ear:
				{
					for (int i = 1; i < 4; i++)
					{
						PathSegment segment = new PathSegment();
						segment.SetPoint(ToOffset(points[i]));
						segment.SetFlags(3);
						buffer.Add(segment);
					}
					break;
				}
				}
			}
		}
	}

	/// <summary>
	/// The low three bits of flags hold the value set for the command (0, 1 or 3); bit 0x80 marks a
	/// point followed by a cll command.
	/// </summary>
	private sealed class PathSegment
	{
		private Offset2D point;

		private byte flags;

		public Offset2D GetPoint()
		{
			return point;
		}

		public void SetPoint(Offset2D value)
		{
			point = value;
		}

		public byte GetFlags()
		{
			return flags;
		}

		public void SetFlags(byte value)
		{
			flags = value;
		}
	}

	/// <summary>
	/// Holds the shared segment enumerator positioned just past the run, so NextRun can continue
	/// from it, and an enumerator over the run's spans that ReadNextSegment consumes.
	/// </summary>
	private sealed class SegmentRun
	{
		private readonly IEnumerator<PathSegment> segments;

		private readonly IEnumerator<RunSpan> runs;

		private readonly int startIndex;

		private readonly int endIndex;

		private readonly bool isClosed;

		private bool isEnd;

		public SegmentRun(IEnumerator<PathSegment> segments, IEnumerator<RunSpan> runs, int startIndex, int endIndex, bool isClosed)
		{
			this.segments = segments;
			this.runs = runs;
			this.startIndex = startIndex;
			this.endIndex = endIndex;
			this.isClosed = isClosed;
			SetIsEnd(false);
		}

		public IEnumerator<PathSegment> GetSegments()
		{
			return segments;
		}

		public IEnumerator<RunSpan> GetRuns()
		{
			return runs;
		}

		public int GetStartIndex()
		{
			return startIndex;
		}

		public int GetEndIndex()
		{
			return endIndex;
		}

		public bool GetIsClosed()
		{
			return isClosed;
		}

		public bool GetIsEnd()
		{
			return isEnd;
		}

		private void SetIsEnd(bool value)
		{
			isEnd = value;
		}

		/// <summary>
		/// Sentinel with null enumerators; callers check GetIsEnd before using them.
		/// </summary>
		public static SegmentRun CreateEnd()
		{
			SegmentRun run = new SegmentRun(null, null, 0, 0, false);
			run.SetIsEnd(true);
			return run;
		}

		public sealed class RunSpan
		{
			private readonly int start;

			private readonly int end;

			private readonly byte flag;

			public RunSpan(int start, int end, byte flag)
			{
				this.start = start;
				this.end = end;
				this.flag = flag;
			}

			public int GetStart()
			{
				return start;
			}

			public int GetEnd()
			{
				return end;
			}

			public byte GetFlag()
			{
				return flag;
			}
		}
	}
}
