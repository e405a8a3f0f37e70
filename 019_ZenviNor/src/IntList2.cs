/*
 * Keeps a growable list of ints in an array, where count marks how many leading slots are in use
 * and the array length is the capacity. Adding or inserting into a full array grows it through
 * EnsureCapacity, which picks a larger size and calls SetCapacity to copy the used slots across.
 * Removals shift later elements left and zero the freed slots. The indexer, lookups, searches,
 * sorts and reverses are all bounded by count rather than by capacity.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class IntList2
{
		/// <summary>
		/// Slots from count to the end are spare and stay zero, because Clear, RemoveAt and
		/// RemoveRange zero what they free and new arrays start zeroed.
		/// </summary>
		private int[] items;

		private int count;

		public IntList2()
		{
			items = new int[16];
		}

		/// <summary>
		/// A capacity of zero is allowed; the first Add then grows the array straight to 16 through
		/// EnsureCapacity.
		/// </summary>
		public IntList2(int capacity)
		{
			bool flag = capacity < 0;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527913));
			}
			items = new int[capacity];
		}

		public int GetCapacity()
		{
			return items.Length;
		}

		/// <summary>
		/// A value below count throws, so used elements are never cut off. A value of zero can only
		/// pass when the list is empty, and it yields a 16-slot array rather than an empty one.
		/// </summary>
		public void SetCapacity(int value)
		{
			bool flag = value != items.Length;
			if (flag)
			{
				bool flag2 = value < count;
				if (flag2)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527908));
				}
				bool flag3 = value > 0;
				if (flag3)
				{
					int[] src = new int[value];
					bool flag4 = count > 0;
					if (flag4)
					{
						Array.Copy(items, 0, src, 0, count);
					}
					items = src;
				}
				else
				{
					items = new int[16];
				}
			}
		}

		public int GetCount()
		{
			return count;
		}

		public bool IsReadOnly()
		{
			return false;
		}

		public bool IsFixedSize()
		{
			return false;
		}

		public bool IsSynchronized()
		{
			return false;
		}

		public object SyncRoot()
		{
			return this;
		}

		/// <summary>
		/// Bounds are checked against count, so spare slots beyond it cannot be read or written
		/// even when capacity allows.
		/// </summary>
		[IndexerName("Item")]
		public int this[int index]
		{
			get
			{
				bool flag = index < 0;
				if (flag)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527455));
				}
				bool flag2 = index >= count;
				if (flag2)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527455));
				}
				return items[index];
			}
			set
			{
				bool flag = index < 0;
				if (flag)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527434));
				}
				bool flag2 = index >= count;
				if (flag2)
				{
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527434));
				}
				items[index] = value;
			}
		}

		/// <summary>
		/// Returns the index the item was stored at, which is the count before the call.
		/// </summary>
		public int Add(int item)
		{
			bool flag = count == items.Length;
			if (flag)
			{
				EnsureCapacity(count + 1);
			}
			items[count] = item;
			int result = count;
			count++;
			return result;
		}

		public int BinarySearchRange(int startIndex, int length, int value)
		{
			bool flag = startIndex < 0 || length < 0;
			if (flag)
			{
				throw new ArgumentOutOfRangeException((startIndex < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
			}
			// The range must lie inside the used part: with count 10, startIndex 8 and length 3,
			// 10 - 8 = 2 < 3, so it throws. A startIndex past count makes the left side negative
			// and also throws.
			bool flag3 = count - startIndex < length;
			if (flag3)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923527429));
			}
			return ArrayUtils.BinarySearch(items, startIndex, length, value);
		}

		public int BinarySearch(int value)
		{
			return BinarySearchRange(0, GetCount(), value);
		}

		public void Clear()
		{
			Array.Clear(items, 0, count);
			count = 0;
		}

		public IntList2 Duplicate()
		{
			// The copy's capacity equals count exactly, so an empty list duplicates to a
			// zero-length array that grows to 16 on its first Add.
			IntList2 obj = new IntList2(count);
			obj.count = count;
			Array.Copy(items, 0, obj.items, 0, count);
			return obj;
		}

		public bool Contains(int item)
		{
			for (int i = 0; i < count; i++)
			{
				bool flag = item == items[i];
				if (flag)
				{
					return true;
				}
			}
			return false;
		}

		private void EnsureCapacity(int min)
		{
			bool flag = items.Length < min;
			if (flag)
			{
				// Capacity doubles, or starts at 16 from empty, but never ends below min: a full
				// 16-slot list grows to 32.
				int num = ((items.Length == 0) ? 16 : (items.Length * 2));
				bool flag2 = num < min;
				if (flag2)
				{
					num = min;
				}
				SetCapacity(num);
			}
		}

		public int IndexOf(int value)
		{
			// The search stops at count, so the zeros held in spare slots are never matched.
			return Array.IndexOf(items, value, 0, count);
		}

		public int IndexOfFrom(int value, int startIndex)
		{
			// startIndex may equal count, which searches zero elements and yields -1.
			bool flag = startIndex > count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527467));
			}
			return Array.IndexOf(items, value, startIndex, count - startIndex);
		}

		public int IndexOfRange(int value, int startIndex, int length)
		{
			bool flag = startIndex + length > count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527462));
			}
			return Array.IndexOf(items, value, startIndex, length);
		}

		/// <summary>
		/// Inserting at index equal to count appends; otherwise the elements from index onward
		/// shift right by one first.
		/// </summary>
		public void Insert(int index, int value)
		{
			bool flag = index < 0 || index > count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527505));
			}
			bool flag2 = count == items.Length;
			if (flag2)
			{
				EnsureCapacity(count + 1);
			}
			bool flag3 = index < count;
			if (flag3)
			{
				Array.Copy(items, index, items, index + 1, count - index);
			}
			items[index] = value;
			count++;
		}

		public int LastIndexOf(int value)
		{
			// For an empty list this passes -1, but LastIndexOfRange returns -1 on count zero
			// before checking its arguments.
			return LastIndexOfRange(value, count - 1, count);
		}

		public int LastIndexOfFrom(int value, int startIndex)
		{
			bool flag = startIndex >= count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527500));
			}
			// A length of startIndex + 1 covers every element from startIndex back to index 0.
			return LastIndexOfRange(value, startIndex, startIndex + 1);
		}

		public int LastIndexOfRange(int value, int startIndex, int length)
		{
			bool flag = count == 0;
			if (flag)
			{
				return -1;
			}
			bool flag2 = startIndex < 0 || length < 0;
			if (flag2)
			{
				throw new ArgumentOutOfRangeException((startIndex < 0) ? ResourceStrings2.GetString(-923527495) : ResourceStrings2.GetString(-923359587));
			}
			// The search runs backward from startIndex, so its length can reach at most startIndex
			// + 1: with startIndex 3, lengths up to 4 are allowed.
			bool flag3 = startIndex >= count || length > startIndex + 1;
			if (flag3)
			{
				throw new ArgumentOutOfRangeException((startIndex >= count) ? ResourceStrings2.GetString(-923527495) : ResourceStrings2.GetString(-923359587));
			}
			return Array.LastIndexOf(items, value, startIndex, length);
		}

		/// <summary>
		/// Removes only the first matching element and does nothing if there is none.
		/// </summary>
		public void Remove(int obj)
		{
			int num = IndexOf(obj);
			bool flag = num >= 0;
			if (flag)
			{
				RemoveAt(num);
			}
		}

		public void RemoveAt(int index)
		{
			bool flag = index < 0 || index >= count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923527544));
			}
			// Decrementing first makes count the index of the last old slot, which is cleared
			// after the shift: with count 5 and index 1, count becomes 4, items[2..4] move to
			// [1..3] and items[4] is zeroed.
			count--;
			bool flag2 = index < count;
			if (flag2)
			{
				Array.Copy(items, index + 1, items, index, count - index);
			}
			items[count] = 0;
		}

		public void RemoveRange(int index, int length)
		{
			bool flag = index < 0 || length < 0;
			if (flag)
			{
				throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
			}
			bool flag2 = count - index < length;
			if (flag2)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923527429));
			}
			bool flag3 = length > 0;
			if (flag3)
			{
				// With count 10, index 2 and length 3, count becomes 7, items[5..9] move to
				// [2..6], and the loop zeroes slots 9 down to 7.
				int num = count;
				count -= length;
				bool flag4 = index < count;
				if (flag4)
				{
					Array.Copy(items, index + length, items, index, count - index);
				}
				while (num > count)
				{
					items[--num] = 0;
				}
			}
		}

		public void Reverse()
		{
			ReverseRange(0, GetCount());
		}

		public void ReverseRange(int index, int length)
		{
			bool flag = index < 0 || length < 0;
			if (flag)
			{
				throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
			}
			bool flag2 = count - index < length;
			if (flag2)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923527429));
			}
			Array.Reverse(items, index, length);
		}

		public void Sort()
		{
			SortRange(0, GetCount());
		}

		public void SortRange(int index, int length)
		{
			bool flag = index < 0 || length < 0;
			if (flag)
			{
				throw new ArgumentOutOfRangeException((index < 0) ? ResourceStrings2.GetString(-923332547) : ResourceStrings2.GetString(-923359587));
			}
			bool flag2 = count - index < length;
			if (flag2)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923527429));
			}
			Array.Sort(items, index, length);
		}

		public int[] ToArray()
		{
			int[] array = new int[count];
			Array.Copy(items, 0, array, 0, count);
			return array;
		}

		/// <summary>
		/// Shrinks the capacity to count, except that an empty list ends at 16 slots because of
		/// SetCapacity's zero case.
		/// </summary>
		public void TrimToSize()
		{
			SetCapacity(count);
		}

		/// <summary>
		/// Joins the elements with single spaces, for example "1 2 3", and has no trailing space.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < GetCount(); i++)
			{
				stringBuilder.Append(this[i]);
				bool flag = i < GetCount() - 1;
				if (flag)
				{
					stringBuilder.Append(' ');
				}
			}
			return stringBuilder.ToString();
		}
}
