/*
 * Last-in-first-out stack of ints kept in a growable array, with the bottom at index 0 and the top
 * at items[count - 1]. Push, Pop and Peek work at the top. CopyTo and ToArray list items from top
 * to bottom. Equality and hashing walk the first count slots from bottom to top, so spare capacity
 * never affects them.
 */
using System;

internal sealed class IntStack
{
	public IntStack()
	{
		this.items = IntStack.EmptyArray;
	}

	public IntStack(int capacity)
	{
		ObjectComparer.byjm(capacity, StringTable.cgza(1247038791));
		this.items = new int[capacity];
	}

	public IntStack(int[] values)
	{
		ObjectComparer.byjl(values, StringTable.cgza(1247038768));
		this.count = values.Length;
		this.items = new int[this.count];
		values.CopyTo(this.items, 0);
	}

	public IntStack(IntStack other)
	{
		ObjectComparer.byjl(other, StringTable.cgza(1247036246));
		this.count = other.count;
		this.items = new int[this.count];
		Array.Copy(other.items, 0, this.items, 0, this.count);
	}

	private void EnsureNotEmpty()
	{
		if (this.count == 0)
		{
			throw new InvalidOperationException(StringTable.cgza(1247036226));
		}
	}

	public void Clear()
	{
		Array.Clear(this.items, 0, this.count);
		this.count = 0;
	}

	/// <summary>
	/// LastIndexOf scans backward from the top over exactly count slots, so slots past the top are
	/// not searched. An empty stack returns false without making the call.
	/// </summary>
	public bool Contains(int value)
	{
		return this.count != 0 && Array.LastIndexOf<int>(this.items, value, this.count - 1, this.count) >= 0;
	}

	public void CopyTo(int[] destination, int index)
	{
		ObjectComparer.byjl(destination, StringTable.cgza(1247038768));
		ObjectComparer.byjm(index, StringTable.cgza(1247036200));
		if (index + this.count > destination.Length)
		{
			throw new ArgumentException(StringTable.cgza(1247036191));
		}
		for (int i = 0; i < this.count; i++)
		{
			destination[i + index] = this.items[this.count - i - 1];
		}
	}

	public int Peek()
	{
		this.EnsureNotEmpty();
		return this.items[this.count - 1];
	}

	public int Pop()
	{
		this.EnsureNotEmpty();
		this.count--;
		int result = this.items[this.count];
		// The vacated slot is reset to defaultValue, which stays 0 because this class never
		// assigns it.
		this.items[this.count] = IntStack.defaultValue;
		return result;
	}

	public void Push(int value)
	{
		if (this.count == this.items.Length)
		{
			// Capacity grows 0, 4, 8, 16 and so on. The shared empty array from the default
			// constructor is replaced on the first push.
			int[] destinationArray = new int[(this.items.Length == 0) ? 4 : (this.items.Length * 2)];
			Array.Copy(this.items, 0, destinationArray, 0, this.count);
			this.items = destinationArray;
		}
		this.items[this.count++] = value;
	}

	public int[] ToArray()
	{
		int[] array = new int[this.count];
		this.CopyTo(array, 0);
		return array;
	}

	public void TrimExcess()
	{
		// Shrinks only when the stack is less than 90% full. With capacity 10 the threshold is 9,
		// so 8 items shrink the array to 8, while 9 items leave it at 10.
		int num = (int)((double)this.items.Length * 0.9);
		if (this.count < num)
		{
			int[] destinationArray = new int[this.count];
			Array.Copy(this.items, 0, destinationArray, 0, this.count);
			this.items = destinationArray;
		}
	}

	public override bool Equals(object obj)
	{
		return obj != null && ((object)this == obj || (obj.GetType() == typeof(IntStack) && this.EqualsCore((IntStack)obj)));
	}

	private bool EqualsCore(IntStack other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (this.GetCount() != other.GetCount())
		{
			return false;
		}
		for (int i = 0; i < this.GetCount(); i++)
		{
			if (this.items[i] != other.items[i])
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		int num = this.GetCount();
		for (int i = 0; i < this.GetCount(); i++)
		{
			num = num * 397 + this.items[i].GetHashCode();
		}
		return num;
	}

	public int GetCount()
	{
		return this.count;
	}

	private int[] items;

	private int count;

	private static int defaultValue;

	private static readonly int[] EmptyArray = new int[0];
}
