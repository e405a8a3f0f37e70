/*
 * Keeps distinct items in ascending order in an array whose capacity doubles when it fills. Every
 * binary search uses the supplied comparer, and with a null comparer it falls back to the items'
 * own comparison. Add and Remove shift the tail of the array to keep it sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class SortedItemList<T0> : IEnumerable<T0>, IEnumerable where T0 : IComparable<T0>
{
	private sealed class ItemEnumerator : IEnumerator<T0>, IDisposable, IEnumerator
	{
		private int state;

		private T0 current;

		public SortedItemList<T0> owner;

		private int index;

		T0 IEnumerator<T0>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		public ItemEnumerator(int initialState)
		{
			state = initialState;
		}

		[System.Diagnostics.DebuggerHidden]
		void IDisposable.Dispose()
		{
		}

		/// <summary>
		/// State 0 starts at index 0, state 1 advances by one, and any other state ends the walk;
		/// items are read from the owner's array at each step, not from a snapshot.
		/// </summary>
		bool IEnumerator.MoveNext()
		{
			int num = state;
			SortedItemList<T0> list = owner;
			if (num != 0)
			{
				if (num != 1)
				{
					return false;
				}
				state = -1;
				index++;
			}
			else
			{
				state = -1;
				index = 0;
			}
			if (index < list.count)
			{
				current = list.items[index];
				state = 1;
				return true;
			}
			return false;
		}

		[System.Diagnostics.DebuggerHidden]
		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}
	}

	private T0[] items;

	private int count;

	private IComparer<T0> comparer;

	internal SortedItemList(IComparer<T0> itemComparer)
	{
		items = new T0[4];
		count = 0;
		comparer = itemComparer;
	}

	private void Grow()
	{
		T0[] array = new T0[items.Length * 2];
		Array.Copy(items, array, count);
		items = array;
	}

	internal void Add(T0 item)
	{
		// Items the comparer calls equal to one already present are dropped, so the list holds no
		// duplicates.
		if (!Contains(item))
		{
			if (count == items.Length)
			{
				Grow();
			}
			// A miss returns the complement of the insertion point: adding 5 to 2,7,9 gets -2,
			// which becomes 1, so 7 and 9 move up one slot.
			int num = Array.BinarySearch(items, 0, count, item, comparer);
			if (num < 0)
			{
				num = ~num;
			}
			Array.Copy(items, num, items, num + 1, count - num);
			items[num] = item;
			count++;
		}
	}

	internal bool Contains(T0 item)
	{
		return Array.BinarySearch(items, 0, count, item, comparer) >= 0;
	}

	internal void Remove(T0 item)
	{
		int num = Array.BinarySearch(items, 0, count, item, comparer);
		if (num >= 0)
		{
			count--;
			Array.Copy(items, num + 1, items, num, count - num);
			// Clears the freed last slot so the array keeps no reference to the removed item.
			items[count] = default(T0);
		}
	}

	internal int GetCount()
	{
		return count;
	}

	internal T0 GetAt(int index)
	{
		if (index < 0 || index >= count)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923411092));
		}
		return items[index];
	}

	public IEnumerator<T0> GetEnumerator()
	{
		ItemEnumerator obj = new ItemEnumerator(0)
		{
			owner = this
		};
		return obj;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
