/*
 * Holds an ordered list of AsnEncodable items, filled through the constructor or the AddRange
 * methods and read by index or by enumeration.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class ItemList : IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IList items = EnvironmentHelpers.NewList();

	public ItemList(params AsnEncodable[] a)
	{
		AddRange(a);
	}

	public static ItemList FromSequence(IEnumerable a)
	{
		ItemList list = new ItemList(new AsnEncodable[0]);
		// The foreach casts each element, so an element that is not an AsnEncodable throws
		// InvalidCastException.
		foreach (AsnEncodable item in a)
		{
			list.AddRange(new AsnEncodable[1] { item });
		}

		return list;
	}

	/// <summary>
	/// Null items are added as they are; AddRangeNonNull skips them and also accepts a null array.
	/// </summary>
	public void AddRange(AsnEncodable[] a)
	{
		foreach (AsnEncodable item in a)
		{
			items.Add(item);
		}
	}

	public void AddRangeNonNull(AsnEncodable[] a)
	{
		if (a != null)
		{
			foreach (AsnEncodable item in a)
			{
				if (item != null)
				{
					items.Add(item);
				}
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public AsnEncodable this[int a]
	{
		get
		{
			return (AsnEncodable)items[a];
		}
	}

	public AsnEncodable GetAt(int a)
	{
		return this[a];
	}

	/// <summary>
	/// Returns the same count as Length.
	/// </summary>
	public int ItemCount()
	{
		return items.Count;
	}

	public int Length()
	{
		return items.Count;
	}

	public IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}
}
