/*
 * Wraps a list of PathItem as a read-only list that also allows Add, which rejects null. Only
 * PathSeparatorItem entries take part in the counting and scope methods; other items are skipped.
 * ToString joins every item's TypeName with a pooled builder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class ItemCollection : IReadOnlyList<PathItem>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<PathItem> elements;

	/// <summary>
	///     Initializes a new instance of the <see cref="ItemCollection" /> class.
	/// </summary>
	public ItemCollection() => elements = new List<PathItem>();

	/// <summary>
	///     Initializes a new instance of the <see cref="ItemCollection" /> class from the source list, without making a copy of source
	///     list.
	/// </summary>
	/// <param name="source">The source.</param>
	/// <exception cref="ArgumentNullException">Argument is null.</exception>
	public ItemCollection(List<PathItem> source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(nameof(source));
		}

		// The list is stored without copying, so later changes made through the caller's reference
		// show through this collection and the reverse.
		elements = source;
	}

	public void Add(PathItem item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(nameof(item));
		}

		elements.Add(item);
	}

	public PathItem this[int index] => elements[index];
	public int Count => elements.Count;

	public byte CountGrfItems()
	{
		byte count = 0;
		foreach (PathItem item in elements)
		{
			if (item is PathSeparatorItem)
			{
				count++;
			}
		}

		return count;
	}

	public byte CountDistinctKeys()
	{
		PathSeparatorItem attribute = null;
		// Duplicate scopes collapse in the set; separator scopes 2, 2 and 5 give a count of 2.
		var scopes = new HashSet<byte>();
		foreach (PathItem item in elements)
		{
			if (!(item is PathSeparatorItem cur))
			{
				continue;
			}

			attribute = cur;

			scopes.Add(attribute.GetScope());
		}

		return (byte)scopes.Count;
	}

	public int MinimumKey()
	{
		PathSeparatorItem attribute = null;
		var minScope = int.MaxValue;
		foreach (PathItem item in elements)
		{
			if (!(item is PathSeparatorItem cur))
			{
				continue;
			}

			attribute = cur;

			minScope = Math.Min(minScope, attribute.GetScope());
		}

		// Returns -1 when no separator item exists; scopes 4 and 1 give 1.
		return minScope != int.MaxValue ? minScope : -1;
	}

	public override string ToString()
	{
		// Return hands back the built string, so the builder must not be used after that call.
		StringBuilder builder = StringBuilderPool2.Rent();
		foreach (PathItem item in elements)
		{
			builder.Append(item.TypeName());
		}

		return StringBuilderPool2.Return(builder);
	}

	public IEnumerator<PathItem> GetEnumerator() => elements.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
