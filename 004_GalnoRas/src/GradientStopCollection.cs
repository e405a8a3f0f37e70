/*
 * Holds the color stops of a gradient. There are always at least two stops, kept in fields, and
 * any further stops go in a list that is created when first needed. Indexes 0 and 1 map to the
 * fields, and a higher index maps to list position index-2. Insertions and removals move values
 * between the fields and the list so that order is kept, and a removal that would leave fewer than
 * two stops is refused. A nested enumerator walks the stops through the accessors and the indexer.
 * Before the start and after the end, it reports a transparent stop as Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using GalnoRas.Viewer.Drawing;

internal abstract class GradientStopCollection : IEnumerable<ColorStop>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorStop first;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorStop second;
	/// <summary>
	/// May be null. When present it holds the stops from index 2 on.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<ColorStop> others;

	protected GradientStopCollection(ColorStop first, ColorStop second)
	{
		this.first = first;
		this.second = second;
	}

	public ColorStop GetFirstStop()
	{
		return first;
	}

	public void SetFirstStop(ColorStop stop)
	{
		first = stop;
	}

	public ColorStop GetSecondStop()
	{
		return second;
	}

	public void SetSecondStop(ColorStop stop)
	{
		second = stop;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ColorStop this[int index]
	{
		get
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("i", index, "Index cannot be negative");
			}
			if (index >= Count())
			{
				throw new ArgumentOutOfRangeException("i", index, "Index exceeds the count of color stops in this linear gradient");
			}
			if (index == 0)
			{
				return first;
			}
			if (index == 1)
			{
				return second;
			}
			// For example, index 4 reads others[2].
			return others[index - 2];
		}
		set
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("i", index, "Index cannot be negative");
			}
			if (index >= Count())
			{
				throw new ArgumentOutOfRangeException("i", index, "Index exceeds the count of color stops in this linear gradient");
			}
			if (index == 0)
			{
				first = value;
				return;
			}
			if (index == 1)
			{
				second = value;
				return;
			}
			others[index - 2] = value;
		}
	}

	public void AddStop(ColorStop stop)
	{
		if (others == null)
		{
			others = new List<ColorStop>();
		}
		others.Add(stop);
	}

	public void InsertFirstStop(ColorStop stop)
	{
		if (others == null)
		{
			others = new List<ColorStop>();
		}
		// The old second stop moves to the front of the list and the old first becomes second, so
		// A,B,C with X inserted becomes X,A,B,C.
		others.Insert(0, second);
		second = first;
		first = stop;
	}

	public void InsertStop(int index, ColorStop stop)
	{
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException("index", index, "Index cannot be negative");
		}
		if (index > Count())
		{
			throw new ArgumentOutOfRangeException("index", index, "Index exceeds the count of color stops in this linear gradient");
		}
		// Inserting at Count appends. This also covers index 2 on a two-stop collection whose list
		// is still null.
		if (index == Count())
		{
			AddStop(stop);
			return;
		}
		if (index == 0)
		{
			InsertFirstStop(stop);
			return;
		}
		// The old second stop moves to the front of the list, so A,B,C with X inserted at 1
		// becomes A,X,B,C.
		if (index == 1)
		{
			if (others == null)
			{
				others = new List<ColorStop>();
			}
			others.Insert(0, second);
			second = stop;
			return;
		}
		if (others == null)
		{
			others = new List<ColorStop>();
		}
		// Here index lies between 2 and Count-1, so index-2 falls within the existing list.
		others.Insert(index - 2, stop);
	}

	public ColorStop RemoveStop(int index)
	{
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException("index", index, "Index cannot be negative");
		}
		if (index >= Count())
		{
			throw new ArgumentOutOfRangeException("index", index, "Index exceeds the count of color stops in this linear gradient");
		}
		// Because at least three stops exist past this check, the list holds at least one item and
		// others[0] below is valid.
		if (Count() == 2)
		{
			throw new InvalidOperationException("Cannot remove a color stop, because this linear gradient contains a minimal count of items (2)");
		}
		ColorStop removed;
		if (index == 0)
		{
			removed = first;
			// Each remaining stop shifts down one place: A,B,C,D with index 0 removed becomes
			// B,C,D.
			first = second;
			second = others[0];
			others.RemoveAt(0);
		}
		else if (index == 1)
		{
			removed = second;
			second = others[0];
			others.RemoveAt(0);
		}
		else
		{
			removed = others[index - 2];
			others.RemoveAt(index - 2);
		}
		return removed;
	}

	public int Count()
	{
		// A null list and an emptied list both give a count of two.
		if (CollectionExtensions.IsNullOrEmpty<ColorStop>(others))
		{
			return 2;
		}
		return 2 + others.Count;
	}

	public override string ToString()
	{
		StringBuilder builder = StringBuilderPool2.Rent();
		builder.Append(first.ToString());
		builder.Append(", ");
		builder.Append(second.ToString());
		if (!CollectionExtensions.IsNullOrEmpty<ColorStop>(others))
		{
			foreach (ColorStop stop in others)
			{
				builder.Append(", ");
				builder.Append(stop.ToString());
			}
		}
		// Return hands the pooled builder back and yields the built string.
		return StringBuilderPool2.Return(builder);
	}

	public static bool AreEqual(GradientStopCollection left, GradientStopCollection right)
	{
		if (ReferenceEquals(left, right))
		{
			return true;
		}
		if (left == null || right == null)
		{
			return false;
		}
		if (left.Count() != right.Count())
		{
			return false;
		}
		if (left.first != right.first)
		{
			return false;
		}
		if (left.second != right.second)
		{
			return false;
		}
		// Equal counts mean that both lists are empty, or that right.others has as many items as
		// left.others in the loop below.
		if (CollectionExtensions.IsNullOrEmpty<ColorStop>(left.others) && CollectionExtensions.IsNullOrEmpty<ColorStop>(right.others))
		{
			return true;
		}
		for (int index = 0; index < left.others.Count; index++)
		{
			if (left.others[index] != right.others[index])
			{
				return false;
			}
		}
		return true;
	}

	public IEnumerator<ColorStop> GetEnumerator()
	{
		return new GradientStopEnumerator(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private sealed class GradientStopEnumerator : IEnumerator<ColorStop>, IDisposable, IEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly GradientStopCollection collection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorStop current;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int position;

		internal GradientStopEnumerator(GradientStopCollection collection)
		{
			this.collection = collection;
			// -1 means before the start and -2 means finished. Any other value is the index of the
			// last stop returned.
			position = -1;
			current = ColorStop.FromColor(Argb32Color.Transparent);
		}

		public bool MoveNext()
		{
			// Once finished, MoveNext keeps returning false until Reset is called.
			if (position == -2)
			{
				current = ColorStop.FromColor(Argb32Color.Transparent);
				return false;
			}
			if (position == -1)
			{
				current = collection.GetFirstStop();
				position = 0;
				return true;
			}
			if (position == 0)
			{
				current = collection.GetSecondStop();
				position = 1;
				return true;
			}
			// With 3 stops, position goes -1, 0, 1, 2, and the next call finds 2 >= Count()-1 and
			// ends.
			if (position >= collection.Count() - 1)
			{
				position = -2;
				current = ColorStop.FromColor(Argb32Color.Transparent);
				return false;
			}
			position++;
			// Reads through the indexer, and Count is re-read on each step, so changes to the
			// collection during enumeration show up in what is returned.
			current = collection[position];
			return true;
		}

		public void Dispose()
		{
		}

		public void Reset()
		{
			position = -1;
			current = ColorStop.FromColor(Argb32Color.Transparent);
		}

		public ColorStop Current
		{
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
	}
}
