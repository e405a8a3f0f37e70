/// <summary>
/// Stores Record4 values in numbered slots that each carry a mark flag, and links slot indexes into
/// five ValueSink fields chosen by record type. Attach marks a slot and stores its index in that
/// type's field, unmarking the index the field held before. Release clears such a link and empties
/// the slot. Index 0 is ignored by Attach, Unmark and Release.
/// </summary>
internal sealed class RefTable
{
	private readonly RefTable.Slot[] slots;

	public RefTable(int capacity)
	{
		// The extra slot makes indexes 1 through capacity valid, so a capacity of 4 gives five
		// slots.
		slots = new RefTable.Slot[capacity + 1];
	}

	private RefTable(RefTable.Slot[] slots)
	{
		this.slots = slots;
	}

	public void Set(uint index, Record4 value)
	{
		if ((long)(ulong)index < slots.Length)
		{
			slots[(int)index] = new RefTable.Slot(value);
		}
	}

	private void Unmark(uint index)
	{
		if (index != 0u && (long)(ulong)index < slots.Length && slots[(int)index] != null)
		{
			slots[(int)index].SetMarked(false);
		}
	}

	public void Attach(uint index, ValueSink sink)
	{
		if ((long)(ulong)index < slots.Length && index > 0u)
		{
			slots[(int)index].SetMarked(true);
			Record4 value = slots[(int)index].GetValue();
			if (value is ObjectRef || value is ColorProfile2)
			{
				// Re-attaching the same index leaves it marked, while a different previous index
				// is unmarked first.
				if (sink.c() != index) Unmark(sink.c());
				sink.c(index);
				return;
			}
			if (value is RecordData2 || value is ArchiveEntry2)
			{
				if (sink.v() != index) Unmark(sink.v());
				sink.v(index);
				return;
			}
			if (value is ColorRecord)
			{
				if (sink.d() != index) Unmark(sink.d());
				sink.d(index);
				return;
			}
			if (value is ExtendedRecord || value is LeafRef)
			{
				if (sink.t() != index) Unmark(sink.t());
				sink.t(index);
				return;
			}
			if (value is CellRef)
			{
				if (sink.n() != index) Unmark(sink.n());
				sink.n(index);
			}
		}
	}

	public void AttachKind(CustomCode code, ValueSink sink)
	{
		// Subtracting int.MinValue maps codes from 0x80000000 upward onto cases 0, 1, 2 and so on,
		// so 0x80000006 selects the t field. These raw codes exceed every slot index, so a later
		// Unmark of them does nothing.
		switch ((int)(uint)code - -2147483648)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			Unmark(sink.c());
			sink.c((uint)code);
			break;
		case 6:
		case 7:
		case 8:
			Unmark(sink.t());
			sink.t((uint)code);
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 16:
		case 17:
			Unmark(sink.n());
			sink.n((uint)code);
			break;
		case 15:
			Unmark(sink.d());
			sink.d((uint)code);
			break;
		case 9:
		case 18:
		case 19:
			break;
		default:
			break;
		}
	}

	public void Release(uint index, ValueSink sink)
	{
		if ((long)(ulong)index < slots.Length && index > 0u)
		{
			if (slots[(int)index] != null && slots[(int)index].IsMarked())
			{
				// Only the first sink field that matches, checked in the order t, c, n, d, v, is
				// reset, and only when the slot is marked. The slot is emptied either way.
				if (index == sink.t())
				{
					sink.t(0u);
				}
				else if (index == sink.c())
				{
					sink.c(0u);
				}
				else if (index == sink.n())
				{
					sink.n(0u);
				}
				else if (index == sink.d())
				{
					sink.d(0u);
				}
				else if (index == sink.v())
				{
					sink.v(0u);
				}
			}
			slots[(int)index] = null;
		}
	}

	public Record4 Get(uint index)
	{
		if ((long)(ulong)index < slots.Length && slots[(int)index] != null)
		{
			return slots[(int)index].GetValue();
		}
		return null;
	}

	internal RefTable Clone()
	{
		RefTable.Slot[] copy = new RefTable.Slot[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			RefTable.Slot slot = slots[i];
			if (slot != null)
			{
				copy[i] = slot.Copy();
			}
		}
		return new RefTable(copy);
	}

	protected internal sealed class Slot
	{
		private bool marked;

		private Record4 value;

		internal Slot(Record4 value)
		{
			marked = false;
			this.value = value;
		}

		internal RefTable.Slot Copy()
		{
			// The copy holds value.d() rather than the same reference and keeps the mark flag.
			RefTable.Slot copy = new RefTable.Slot(this.value.d());
			copy.SetMarked(IsMarked());
			return copy;
		}

		public bool IsMarked()
		{
			return marked;
		}

		public void SetMarked(bool marked)
		{
			this.marked = marked;
		}

		public Record4 GetValue()
		{
			return this.value;
		}

		public void SetValue(Record4 value)
		{
			this.value = value;
		}
	}
}
