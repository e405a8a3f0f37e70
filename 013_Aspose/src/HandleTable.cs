/// <summary>
/// Keeps graphics objects by numeric handle in a fixed array and tracks, in the drawing state,
/// which handle of each object kind is selected. SelectObject picks the state slot from the
/// object's runtime type and clears the selected mark on the handle it replaces. SelectStockObject
/// does the same for stock values. DeleteObject clears the state's reference before emptying the
/// slot. Handle 0 can be stored or read but is never selected or deleted, and out-of-range handles
/// are ignored by every method.
/// </summary>
internal sealed class HandleTable
{
    private readonly ObjectSlot[] slots;

    public HandleTable(int value)
    {
        // Holds one extra slot so handles 1 through value are valid; for value 3 the array has
        // indices 0 to 3.
        slots = new ObjectSlot[value + 1];
    }

    /// <summary>
    /// Copy uses this to wrap an array that has already been cloned.
    /// </summary>
    private HandleTable(ObjectSlot[] table)
    {
        slots = table;
    }

    public void SetObject(uint slot, ShallowCopyable graphicsObject)
    {
        if (slot < slots.Length)
        {
            // Storing into a used handle replaces it with a new slot that is not selected.
            slots[slot] = new ObjectSlot(graphicsObject);
        }
    }

    private void Deselect(uint idx)
    {
        // idx=0 corresponds to no object
        if (idx != 0 &&
            idx < slots.Length && slots[idx] != null)
        {
            // clear the selected flag
            slots[idx].SetSelected(false);
        }
    }

    /// <summary>
    /// Selects the object from the table into the current context. 
    /// </summary>
    /// <remarks> Marks object as selected.
    ///  Checks what type it is, and updates handle in context accordingly </remarks>
    public void SelectObject(uint slot, DrawingState context)
    {
        // Handle 0, out-of-range handles and empty slots are ignored, and objects of any other
        // type are marked selected without changing the state.
        if (slot < slots.Length && slot > 0 && slots[slot] != null)
        {
            slots[slot].SetSelected(true);
            var curObject = slots[slot].GetItem();
            if (curObject is BrushDescriptor2 || curObject is ExtPenObject)
            {
                // The earlier handle of this kind is deselected only when it differs, so selecting
                // the same handle again keeps its flag true.
                if (context.c() != slot) Deselect(context.c());
                context.c(slot);
            }
            else if (curObject is BrushObject || curObject is LogBrushObject)
            {
                if (context.v() != slot) Deselect(context.v());
                context.v(slot);
            }
            else if (curObject is ClipDescriptor)
            {
                if (context.d() != slot) Deselect(context.d());
                context.d(slot);
            }
            else if (curObject is BitmapObject || curObject is PaletteObject)
            {
                if (context.t() != slot) Deselect(context.t());
                context.t(slot);
            }
            else if (curObject is FontDescriptorAlt)
            {
                if (context.n() != slot) Deselect(context.n());
                context.n(slot);
            }
        }
    }

    public void SelectStockObject(ErrorCode2 stockObject, DrawingState context)
    {
        // Stock values are offsets from 0x80000000. The offset chooses which state handle is
        // replaced, and the full stock value, not a table index, is stored there. Values below
        // 0x80000000 wrap to a large number and, like offset 9 or anything above 17, match no
        // case. Deselect ignores a stored stock value because it is never below the array length.
        switch ((uint)stockObject - 0x80000000u)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                // if necessary deselect
                Deselect(context.c());
                context.c((uint)stockObject);
                break;
            case 6:
            case 7:
            case 8:
                Deselect(context.t());
                context.t((uint)stockObject);
                break;
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 16:
            case 17:
                Deselect(context.n());
                context.n((uint)stockObject);
                break;
            case 15:
                Deselect(context.d());
                context.d((uint)stockObject);
                break;
        }
    }

    /// <summary>
    /// The state loses its reference only when the slot is marked selected, and the chain clears
    /// just the first kind whose handle matches.
    /// </summary>
    public void DeleteObject(uint slot, DrawingState context)
    {
        if (slot < slots.Length && slot > 0)
        {
            if (slots[slot] != null && slots[slot].IsSelected())
            {
                if (slot == context.t())
                {
                    context.t(0);
                }
                else if (slot == context.c())
                {
                    context.c(0);
                }
                else if (slot == context.n())
                {
                    context.n(0);
                }
                else if (slot == context.d())
                {
                    context.d(0);
                }
                else if (slot == context.v())
                {
                    context.v(0);
                }
            }

            // The slot is emptied whether or not it was selected.
            slots[slot] = null;
        }
    }

    public ShallowCopyable GetObject(uint slot)
    {
        if (slot < slots.Length && slots[slot] != null)
        {
            return slots[slot].GetItem();
        }

        return null;
    }

    /// <summary>
    /// Each filled slot is rebuilt through its object's Clone and keeps its selected flag, so the
    /// new table's slots are separate from this one.
    /// </summary>
    internal HandleTable Copy()
    {
        // copy each slot of the table
        var clone = new ObjectSlot[slots.Length];

        for (var i = 0; i < slots.Length; ++i)
        {
            var obj = slots[i];
            if (obj != null)
            {
                clone[i] = obj.Clone();
            }
        }

        return new HandleTable(clone);
    }

    /// <summary>
    /// Pairs a stored object with its selected flag; a new slot always starts unselected.
    /// </summary>
    protected internal sealed class ObjectSlot
    {
        private bool selected;

        private ShallowCopyable gfxObject;

        internal ObjectSlot(ShallowCopyable gfxObj)
        {
            selected = false;
            gfxObject = gfxObj;
        }

        internal ObjectSlot Clone()
        {
            var ret = new ObjectSlot(gfxObject.Clone());
            ret.SetSelected(IsSelected());
            return ret;
        }

        public bool IsSelected()
        {
            return selected;
        }

        public void SetSelected(bool value)
        {
            selected = value;
        }

        public ShallowCopyable GetItem()
        {
            return gfxObject;
        }

        public void SetItem(ShallowCopyable value)
        {
            gfxObject = value;
        }
    }
}
