/// <summary>
/// Maps uint handles to slots in an array of capacity + 1, so handles 1..capacity fit, and each
/// slot pairs a target with a marked flag. Activate marks a slot and, by the target's type, makes
/// it the context's current font, bitmap, palette, pen or brush handle, unmarking the previous
/// handle of that kind first. ReleaseByCode does the same with the enum value itself as the handle.
/// Remove clears the slot and, if it was marked, zeroes only the first matching context handle.
/// Out-of-range handles are ignored, and Get returns null for them. Clone copies every slot with
/// CloneShallow and keeps the marks.
/// </summary>
internal sealed class HandleTable2
{
	protected internal sealed class HandleSlot
	{
		private bool marked;

		private ShallowCloneable target;

		internal HandleSlot(ShallowCloneable target)
		{
			marked = false;
			this.target = target;
		}

		internal HandleSlot Clone()
		{
			HandleSlot copy = new HandleSlot(target.CloneShallow());
			copy.SetMarked(IsMarked());
			return copy;
		}

		public bool IsMarked()
		{
			return marked;
		}

		public void SetMarked(bool value)
		{
			marked = value;
		}

		public ShallowCloneable GetTarget()
		{
			return target;
		}

		public void SetTarget(ShallowCloneable value)
		{
			target = value;
		}
	}

	private readonly HandleSlot[] slots;

	public HandleTable2(int capacity)
	{
		slots = new HandleSlot[capacity + 1];
	}

	private HandleTable2(HandleSlot[] slots)
	{
		this.slots = slots;
	}

	public void Set(uint handle, ShallowCloneable target)
	{
		if (handle < slots.Length)
		{
			slots[(int)handle] = new HandleSlot(target);
		}
	}

	private void Unmark(uint handle)
	{
		if (handle != 0 && handle < slots.Length && slots[(int)handle] != null)
		{
			slots[(int)handle].SetMarked(false);
		}
	}

	public void Activate(uint handle, DeviceContext context)
	{
		if (handle < slots.Length && handle > 0 && slots[(int)handle] != null)
		{
			slots[(int)handle].SetMarked(true);
			ShallowCloneable target = slots[(int)handle].GetTarget();
			if (target is FillStyle5 || target is ImageBlock)
			{
				if (context.GetFontHandle() != handle) Unmark(context.GetFontHandle());
				context.SetFontHandle(handle);
			}
			else if (target is StyleRecord3 || target is CadObjectRecord)
			{
				if (context.GetBitmapHandle() != handle) Unmark(context.GetBitmapHandle());
				context.SetBitmapHandle(handle);
			}
			else if (target is PaletteData)
			{
				if (context.GetPaletteHandle() != handle) Unmark(context.GetPaletteHandle());
				context.SetPaletteHandle(handle);
			}
			else if (target is PenObject || target is PenObject2)
			{
				if (context.GetPenHandle() != handle) Unmark(context.GetPenHandle());
				context.SetPenHandle(handle);
			}
			else if (target is EntityRecord2)
			{
				if (context.GetBrushHandle() != handle) Unmark(context.GetBrushHandle());
				context.SetBrushHandle(handle);
			}
		}
	}

	public void ReleaseByCode(HandleRange code, DeviceContext context)
	{
		switch (code)
		{
		case HandleRange.ftsj:
		case HandleRange.ftsk:
		case HandleRange.ftsl:
		case HandleRange.ftsm:
		case HandleRange.ftsn:
		case HandleRange.ftso:
			Unmark(context.GetFontHandle());
			context.SetFontHandle((uint)code);
			break;
		case HandleRange.ftst:
		case HandleRange.ftsu:
		case HandleRange.ftsv:
			Unmark(context.GetPenHandle());
			context.SetPenHandle((uint)code);
			break;
		case HandleRange.ftsz:
		case HandleRange.ftta:
		case HandleRange.fttb:
		case HandleRange.fttc:
		case HandleRange.fttd:
		case HandleRange.ftti:
		case HandleRange.fttj:
			Unmark(context.GetBrushHandle());
			context.SetBrushHandle((uint)code);
			break;
		case HandleRange.fttf:
			Unmark(context.GetPaletteHandle());
			context.SetPaletteHandle((uint)code);
			break;
		}
	}

	public void Remove(uint handle, DeviceContext context)
	{
		if (handle < slots.Length && handle > 0)
		{
			if (slots[(int)handle] != null && slots[(int)handle].IsMarked())
			{
				if (handle == context.GetPenHandle())
				{
					context.SetPenHandle(0u);
				}
				else if (handle == context.GetFontHandle())
				{
					context.SetFontHandle(0u);
				}
				else if (handle == context.GetBrushHandle())
				{
					context.SetBrushHandle(0u);
				}
				else if (handle == context.GetPaletteHandle())
				{
					context.SetPaletteHandle(0u);
				}
				else if (handle == context.GetBitmapHandle())
				{
					context.SetBitmapHandle(0u);
				}
			}
			slots[(int)handle] = null;
		}
	}

	public ShallowCloneable Get(uint handle)
	{
		if (handle < slots.Length && slots[(int)handle] != null)
		{
			return slots[(int)handle].GetTarget();
		}
		return null;
	}

	internal HandleTable2 Clone()
	{
		HandleSlot[] array = new HandleSlot[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			HandleSlot slot = slots[i];
			if (slot != null)
			{
				array[i] = slot.Clone();
			}
		}
		return new HandleTable2(array);
	}
}
