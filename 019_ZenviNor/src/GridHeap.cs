/// <summary>
/// Keeps a binary min-heap of SampleRange entries ordered by score, plus a width×width index
/// mapping each entry's (start, end) pair to its heap slot, so an entry is found without searching.
/// Heap slots are 1-based and reached through an offset of -1 into nodes. An entry whose start is
/// negative is stale: InvalidateNeighbors marks entries so, and Pop and Insert skip index updates
/// for them.
/// </summary>
internal sealed class GridHeap
{
	private SampleRange[] nodes;

	private int[] positions;

	private int size;

	private int width;

	public GridHeap(int maxCount)
	{
		SetSize(0);
		SetWidth(maxCount);
		int count = maxCount * maxCount;
		SetNodes(new SampleRange[count]);
		SetPositions(new int[count]);
	}

	public SampleRange[] GetNodes()
	{
		return nodes;
	}

	public void SetNodes(SampleRange[] value)
	{
		nodes = value;
	}

	public int[] GetPositions()
	{
		return positions;
	}

	public void SetPositions(int[] value)
	{
		positions = value;
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	/// <summary>
	/// Removes the lowest-score root and needs size of at least 1. The root's index slot is set to
	/// -1, the last entry is swapped into slot 1 and sifted down among slots below size. The old
	/// root now sits at slot size and is dropped by the final decrement.
	/// </summary>
	public void Pop()
	{
		int num;

		num = -1;
		if (GetNodes()[num + 1].GetStart() >= 0)
		{
			GetPositions()[GetNodes()[num + 1].GetStart() * GetWidth() + GetNodes()[num + 1].GetEnd()] = -1;
		}

		Swap(ref GetNodes()[num + 1], ref GetNodes()[num + GetSize()]);

		int num2 = 1;
		while (num2 << 1 < GetSize())
		{
			int num3 = ((GetNodes()[num + (num2 << 1)].GetScore() < GetNodes()[num + num2].GetScore()) ? (num2 << 1) : num2);
			if ((num2 << 1) + 1 < GetSize() && GetNodes()[num + (num2 << 1) + 1].GetScore() < GetNodes()[num + num3].GetScore())
			{
				num3 = (num2 << 1) + 1;
			}

			if (num3 == num2)
			{
				break;
			}

			Swap(ref GetNodes()[num + num2], ref GetNodes()[num + num3]);
			if (GetNodes()[num + num2].GetStart() >= 0)
			{
				GetPositions()[GetNodes()[num + num2].GetStart() * GetWidth() + GetNodes()[num + num2].GetEnd()] = num2;
			}

			num2 = num3;
		}

		if (GetNodes()[num + num2].GetStart() >= 0)
		{
			GetPositions()[GetNodes()[num + num2].GetStart() * GetWidth() + GetNodes()[num + num2].GetEnd()] = num2;
		}

		int value = GetSize() - 1;
		SetSize(value);
	}

	/// <summary>
	/// The caller must first store the new entry in nodes[size] (0-based, heap slot size+1); Insert
	/// then grows size and sifts the entry up while its score is below its parent's. E.g. with
	/// width 4, entry (1, 3) records its slot in positions[7].
	/// </summary>
	public void Insert()
	{
		int num;

		num = -1;
		int num2 = GetSize() + 1;
		SetSize(num2);
		int num3 = GetSize();
		while (num3 > 1 && GetNodes()[num + num3].GetScore() < GetNodes()[num + (num3 >> 1)].GetScore())
		{
			SampleRange node = GetNodes()[num + num3];
			GetNodes()[num + num3] = GetNodes()[num + (num3 >> 1)];
			GetNodes()[num + (num3 >> 1)] = node;
			if (GetNodes()[num + num3].GetStart() >= 0)
			{
				int num4 = GetNodes()[num + num3].GetStart() * GetWidth() + GetNodes()[num + num3].GetEnd();
				GetPositions()[num4] = num3;
			}

			num3 >>= 1;
		}

		GetPositions()[GetNodes()[num + num3].GetStart() * GetWidth() + GetNodes()[num + num3].GetEnd()] = num3;
	}

	/// <summary>
	/// Marks stale every indexed entry that shares an index with either argument k: pairs (i, k)
	/// for i below k and (k, i) for i above k.
	/// </summary>
	public void InvalidateNeighbors(int skipRowIndex, int skipColumnIndex)
	{
		int num;

		num = -1;
		for (int i = 0; i < skipRowIndex; i++)
		{
			int num2 = GetPositions()[i * GetWidth() + skipRowIndex];
			if (num2 >= 0)
			{
				GetNodes()[num + num2].SetStart(-1);
			}
		}

		for (int i = skipRowIndex + 1; i < GetWidth(); i++)
		{
			int num2 = GetPositions()[skipRowIndex * GetWidth() + i];
			if (num2 >= 0)
			{
				GetNodes()[num + num2].SetStart(-1);
			}
		}

		for (int i = 0; i < skipColumnIndex; i++)
		{
			int num2 = GetPositions()[i * GetWidth() + skipColumnIndex];
			if (num2 >= 0)
			{
				GetNodes()[num + num2].SetStart(-1);
			}
		}

		for (int i = skipColumnIndex + 1; i < GetWidth(); i++)
		{
			int num2 = GetPositions()[skipColumnIndex * GetWidth() + i];
			if (num2 >= 0)
			{
				GetNodes()[num + num2].SetStart(-1);
			}
		}
	}

	private void Swap(ref SampleRange lhs, ref SampleRange rhs)
	{
		SampleRange node = lhs;
		lhs = rhs;
		rhs = node;
	}
}
