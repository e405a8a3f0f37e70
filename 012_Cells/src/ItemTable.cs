/*
 * Keeps reference-counted CellStyleRef entries in a slot array, where each item's Index is its
 * slot number. Compound items are also found by Name through a hash index, and freed slot numbers
 * are queued for reuse. Callers take references through SetItem, FindName, SetName or
 * FindOrCreateItem and release them through Remove, RemoveAt or ReleaseKey; an entry is cleared
 * once its RefCount falls to zero or below. NeedsRebuild detects holes, and LoadFromTable then
 * packs the slots from a table of new counts while filling an old-to-new index map. RelocateItem
 * and ResolveItem turn byte data into deduplicated section entries.
 */
using System;
using System.Collections;

internal sealed class ItemTable : IItemStore
{
    /// <summary>
    /// A slot is null when free; the array length, which GetCount returns, is the capacity and not
    /// the number of entries.
    /// </summary>
    internal CellStyleRef[] Slots;

    /// <summary>
    /// Holds compound items only, keyed by Name; non-compound entries can only be found by scanning
    /// Slots.
    /// </summary>
    private Hashtable nameIndex;

    /// <summary>
    /// Freed slot numbers, which SetItem and FindOrCreateItem reuse before appending at count.
    /// </summary>
    private IntList freeSlots;

    /// <summary>
    /// Number of occupied slots; while the free list is empty it is also the next slot to append
    /// to.
    /// </summary>
    private int count;

    internal ItemTable()
    {
        count = 0;
        nameIndex = new Hashtable();
        Slots = new CellStyleRef[16];
        freeSlots = new IntList();
    }

    /// <summary>
    /// Adopts the given array, index and free list as they are, so they must already agree with
    /// itemCount.
    /// </summary>
    internal ItemTable(CellStyleRef[] slots, Hashtable names, int itemCount, IntList free)
    {
        Slots = slots;
        nameIndex = names;
        count = itemCount;
        freeSlots = free;
    }

    internal Hashtable GetKeyIndex()
    {
        return nameIndex;
    }

    /// <summary>
    /// Non-compound entries are cloned slot by slot, but compound entries are cloned once per name,
    /// so slots whose items share a name end up holding one clone whose RefCount grows by each
    /// later slot's count.
    /// </summary>
    public IItemStore Clone()
    {
        ItemTable copy = new ItemTable();
        copy.count = count;
        copy.nameIndex = new Hashtable(nameIndex.Count);
        copy.Slots = new CellStyleRef[Slots.Length];
        for (int i = 0; i < Slots.Length; i++)
        {
            CellStyleRef item = Slots[i];
            if (item == null)
            {
                continue;
            }
            if (!item.IsCompound())
            {
                copy.Slots[i] = item.Clone();
            }
            else if (copy.nameIndex[item.Name] is CellStyleRef existing)
            {
                existing.RefCount += item.RefCount;
                copy.Slots[i] = existing;
            }
            else
            {
                item = item.Clone();
                copy.nameIndex.Add(item.Name, item);
                copy.Slots[i] = item;
            }
        }
        // The free list is copied at the same capacity, so freed slot numbers carry over
        // unchanged.
        copy.freeSlots = new IntList(freeSlots.GetCapacity());
        if (freeSlots.GetCount() > 0)
        {
            copy.freeSlots.AddRange(freeSlots.GetItems(), 0, freeSlots.GetCount());
        }
        return copy;
    }

    public CellStyleRef GetItem(int num)
    {
        return Slots[num];
    }

    public string GetName(int num)
    {
        return Slots[num].Name;
    }

    public CellStyleRef FindItem(string key)
    {
        return (CellStyleRef)nameIndex[key];
    }

    /// <summary>
    /// Counts a new reference and then picks a slot: a popped free slot first, otherwise the slot
    /// at count. With all 16 slots full, Grow doubles the array to 32 and the item lands in slot
    /// 16.
    /// </summary>
    public void SetItem(CellStyleRef item)
    {
        item.RefCount++;
        if (item.IsCompound())
        {
            nameIndex[item.Name] = item;
        }
        if (freeSlots.GetCount() != 0)
        {
            int num = freeSlots.Pop();
            Slots[num] = item;
            item.Index = num;
        }
        else if (count < Slots.Length)
        {
            Slots[count] = item;
            item.Index = count;
        }
        else
        {
            Grow(1);
            Slots[count] = item;
            item.Index = count;
        }
        count++;
    }

    /// <summary>
    /// Uses the slot already named by the item's Index instead of choosing one. For a compound item
    /// whose slot is taken, only the occupant gains a reference and the item itself is not stored.
    /// Grow(1) doubles the array only when count + 1 reaches its length.
    /// </summary>
    public void SetName(CellStyleRef item)
    {
        if (!item.IsCompound())
        {
            Grow(1);
            Slots[item.Index] = item;
            count++;
        }
        else if (Slots[item.Index] != null)
        {
            Slots[item.Index].RefCount++;
        }
        else
        {
            Grow(1);
            nameIndex[item.Name] = item;
            Slots[item.Index] = item;
            count++;
        }
    }

    /// <summary>
    /// Returns the registered entry with one more reference, or creates one under key and adds it
    /// through SetItem, which counts the first reference.
    /// </summary>
    public CellStyleRef FindName(string key)
    {
        CellStyleRef item = (CellStyleRef)nameIndex[key];
        if (item != null)
        {
            item.RefCount++;
        }
        else
        {
            item = new CellStyleRef(key, 0);
            SetItem(item);
        }
        return item;
    }

    /// <summary>
    /// Capacity including null slots; GetSize gives the occupied count.
    /// </summary>
    public int GetCount()
    {
        return Slots.Length;
    }

    /// <summary>
    /// Sums RefCount over occupied slots with unsigned wraparound; an object held in two slots is
    /// counted twice.
    /// </summary>
    public uint GetVersion()
    {
        uint num = 0u;
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] != null)
            {
                num += (uint)Slots[i].RefCount;
            }
        }
        return num;
    }

    public int GetSize()
    {
        return count;
    }

    /// <summary>
    /// Overwrites count without touching Slots or the free list.
    /// </summary>
    public void SetSlotCount(int a)
    {
        count = a;
    }

    public bool IsEmpty()
    {
        return true;
    }

    /// <summary>
    /// At zero or below, the slot is cleared, a compound name is unregistered and the slot number
    /// is queued for reuse.
    /// </summary>
    public void Remove(CellStyleRef item)
    {
        item.RefCount--;
        if (item.RefCount <= 0)
        {
            Slots[item.Index] = null;
            if (item.IsCompound())
            {
                nameIndex.Remove(item.Name);
            }
            count--;
            freeSlots.Add(item.Index);
        }
    }

    /// <summary>
    /// Same release as Remove, but the item is taken from slot num, which must be occupied.
    /// </summary>
    public void RemoveAt(int num)
    {
        CellStyleRef item = Slots[num];
        item.RefCount--;
        if (item.RefCount <= 0)
        {
            int index = item.Index;
            Slots[index] = null;
            freeSlots.Add(index);
            if (item.IsCompound())
            {
                nameIndex.Remove(item.Name);
            }
            count--;
        }
    }

    internal bool HasPendingChanges()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] != null && Slots[i].IsReadOnly())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Two or more free slots, or a single one that lies below count or has an occupied slot after
    /// it, mean the entries are not packed from slot 0.
    /// </summary>
    internal bool NeedsRebuild()
    {
        if (count < 1)
        {
            return false;
        }
        if (freeSlots.GetCount() > 1)
        {
            return true;
        }
        if (freeSlots.GetCount() == 1)
        {
            int slot = freeSlots[0];
            if (slot < count)
            {
                return true;
            }
            for (slot++; slot < Slots.Length; slot++)
            {
                if (Slots[slot] != null)
                {
                    return true;
                }
            }
        }
        // Otherwise the first null decides: with count 3 and slots [A, null, B], the null at 1 is
        // below 3, so a rebuild is needed. A base entry without data met before that null also
        // forces one.
        for (int i = 0; i < Slots.Length; i++)
        {
            CellStyleRef item = Slots[i];
            if (item == null)
            {
                return i < count;
            }
            if (item.IsBase() && !((RelocatableSection)item).HasData())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// oldnCellXFs gives the new reference count for each old slot. Entries with a positive count
    /// are packed toward slot 0 in order, and the return value is the sum of RefCount over the
    /// entries whose index changed.
    /// </summary>
    internal int LoadFromTable(int[] oldnCellXFs, int[] oldToNewXFArray, IItemStore workbookDst)
    {
        count = 0;
        CellStyleRef item;
        int num3 = 0;
        // In-place case: counts [2, 0, 5] keep slot 0, drop slot 1 and move slot 2 to slot 1 with
        // RefCount 5. The map records 0 to 0 and 2 to 1, and the call returns 5.
        if (workbookDst == null || workbookDst == this)
        {
            freeSlots.Reset();
            int num = 0;
            for (int num2 = 0; num2 < oldnCellXFs.Length; num2++)
            {
                item = Slots[num2];
                if (oldnCellXFs[num2] > 0)
                {
                    count++;
                    item.RefCount = oldnCellXFs[num2];
                    if (num2 != num)
                    {
                        num3 += item.RefCount;
                        oldToNewXFArray[num2] = num;
                        item.Index = num;
                        Slots[num] = item;
                        Slots[num2] = null;
                    }
                    else
                    {
                        oldToNewXFArray[num2] = num2;
                    }
                    num++;
                    continue;
                }
                // Entries with a zero count are discarded along with their name registration.
                if (item != null)
                {
                    if (item.IsCompound())
                    {
                        nameIndex.Remove(item.Name);
                    }
                    Slots[num2] = null;
                }
            }
            // Slots beyond the count table keep their own RefCount but are still packed after the
            // kept entries.
            if (Slots.Length > oldnCellXFs.Length)
            {
                for (int num4 = oldnCellXFs.Length; num4 < Slots.Length; num4++)
                {
                    item = Slots[num4];
                    if (item != null)
                    {
                        if (num4 != num)
                        {
                            num3 += item.RefCount;
                            Slots[num4] = null;
                        }
                        count++;
                        oldToNewXFArray[num4] = num;
                        item.Index = num;
                        Slots[num] = item;
                        num++;
                    }
                }
            }
        }
        else
        {
            // Entries with positive counts are taken from the same old index in workbookDst and
            // renumbered from 0 on those objects. They go into a new array with 16 spare slots.
            nameIndex = new Hashtable();
            freeSlots = new IntList();
            ArrayList arrayList = new ArrayList();
            for (int num5 = 0; num5 < oldnCellXFs.Length; num5++)
            {
                if (oldnCellXFs[num5] > 0)
                {
                    CellStyleRef source = workbookDst.GetItem(num5);
                    arrayList.Add(source);
                    source.RefCount = oldnCellXFs[num5];
                    source.Index = count;
                    oldToNewXFArray[num5] = count;
                    if (count != num5)
                    {
                        num3 += source.RefCount;
                    }
                    count++;
                }
            }
            CellStyleRef[] array = new CellStyleRef[arrayList.Count + 16];
            arrayList.CopyTo(array);
            Slots = array;
        }
        return num3;
    }

    /// <summary>
    /// Doubles only once, which is enough for num 1, the only value passed here.
    /// </summary>
    private void Grow(int num)
    {
        if (count + num >= Slots.Length)
        {
            CellStyleRef[] array = new CellStyleRef[Slots.Length * 2];
            for (int i = 0; i < Slots.Length; i++)
            {
                array[i] = Slots[i];
            }
            Slots = array;
        }
    }

    /// <summary>
    /// Finds an equivalent entry without adding or counting anything. Compound items match by name;
    /// others must be RelocatableSection and match a base or read-only slot through IsSameAs. Null
    /// means none exists.
    /// </summary>
    public CellStyleRef AddItem(CellStyleRef item)
    {
        if (item.IsCompound())
        {
            CellStyleRef existing = (CellStyleRef)nameIndex[item.Name];
            if (existing != null)
            {
                return existing;
            }
        }
        else
        {
            RelocatableSection section = (RelocatableSection)item;
            for (int i = 0; i < Slots.Length; i++)
            {
                CellStyleRef candidate = Slots[i];
                if (candidate != null && (candidate.IsBase() || candidate.IsReadOnly()) && ((RelocatableSection)candidate).IsSameAs(section))
                {
                    return candidate;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Frees every occupied slot whose RefCount is zero or below, the same way Remove does.
    /// </summary>
    internal void RemoveEmptySlots()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] != null && Slots[i].RefCount <= 0)
            {
                CellStyleRef item = Slots[i];
                Slots[i] = null;
                freeSlots.Add(i);
                if (item.IsCompound())
                {
                    nameIndex.Remove(item.Name);
                }
                count--;
            }
        }
    }

    /// <summary>
    /// A null key is ignored; any other key must be registered, and its entry is released as in
    /// Remove.
    /// </summary>
    internal void ReleaseKey(string key)
    {
        if (key != null)
        {
            CellStyleRef item = (CellStyleRef)nameIndex[key];
            item.RefCount--;
            if (item.RefCount <= 0)
            {
                Slots[item.Index] = null;
                nameIndex.Remove(item.Name);
                count--;
                freeSlots.Add(item.Index);
            }
        }
    }

    /// <summary>
    /// Reads the data as 4-byte records whose bytes 2 and 3 hold a font index in styles. Each font
    /// is copied into dstSheetStyles and the copy's index is written back, so the record at i = 4
    /// has bytes 6 and 7 rewritten. The rewrite goes into a copy, leaving the item's data
    /// untouched.
    /// </summary>
    internal CellStyleRef RelocateItem(CellStyleRef item, Workbook3 styles, Workbook3 dstSheetStyles)
    {
        byte[] array = ((RelocatableSection)item).GetData();
        byte[] array2 = new byte[array.Length];
        Array.Copy(array, 0, array2, 0, array2.Length);
        for (int i = 0; i < array.Length; i += 4)
        {
            int fontIndex = BitConverter.ToUInt16(array, i + 2);
            FontSpec source = styles.GetFontTable().GetFont(fontIndex);
            if (source == null)
            {
                // A font index with no font behind it is written as 0.
                Array.Copy(BitConverter.GetBytes(0), 0, array2, i + 2, 2);
                continue;
            }
            FontSpec copy = new FontSpec(dstSheetStyles, null, false);
            copy.CopyFrom(source, (CopyContext)null);
            dstSheetStyles.GetFontTable().AddFont(copy);
            Array.Copy(BitConverter.GetBytes(copy.GetIndex()), 0, array2, i + 2, 2);
        }
        return FindOrCreateItem(item.Name, array2);
    }

    /// <summary>
    /// Reuses a writable base entry with the same key and bytes by adding a reference. Otherwise it
    /// creates a section with one reference in a free slot or at count, without entering it in the
    /// name index.
    /// </summary>
    internal CellStyleRef FindOrCreateItem(string key, byte[] cells)
    {
        CellStyleRef item = null;
        for (int i = 0; i < Slots.Length; i++)
        {
            item = Slots[i];
            if (item != null && !item.IsReadOnly() && item.IsBase() && ((RelocatableSection)item).MatchesNamed(key, cells))
            {
                item.RefCount++;
                return item;
            }
        }
        item = new RelocatableSection(key, cells, 1);
        if (freeSlots.GetCount() == 0)
        {
            Grow(1);
            Slots[count] = item;
            item.Index = count++;
        }
        else
        {
            int num = freeSlots.Pop();
            Slots[num] = item;
            item.Index = num;
            count++;
        }
        return item;
    }

    /// <summary>
    /// If encoding yields null, plainStyle's slot is freed and the named entry from FindName is
    /// returned. If an earlier base entry has the same name and bytes, it gains a reference and
    /// plainStyle's slot is freed. Otherwise plainStyle keeps its slot and stores the bytes.
    /// </summary>
    internal CellStyleRef ResolveItem(RelocatableSection plainStyle, int numFmt, Workbook3 rngst, DocumentFormat builtinStyleList)
    {
        ByteEncoder3.Encode(plainStyle.GetRanges(), plainStyle.Name.Length, rngst.GetFontTable().GetFont(numFmt), false);
        LayoutCell[] array = new LayoutCell[plainStyle.GetRanges().Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (LayoutCell)plainStyle.GetRanges()[i];
        }
        string name = plainStyle.Name;
        int index = plainStyle.Index;
        byte[] obj = ByteEncoder3.Encode(numFmt, name, array, rngst);
        if (obj == null)
        {
            freeSlots.Add(index);
            Slots[index] = null;
            count--;
            return FindName(name);
        }
        // Only slots before plainStyle's own index are compared, so a reused entry always lies
        // earlier in the table.
        for (int j = 0; j < index; j++)
        {
            CellStyleRef item = Slots[j];
            if (item != null && item.IsBase() && ((RelocatableSection)item).MatchesNamed(name, obj))
            {
                item.RefCount++;
                freeSlots.Add(index);
                Slots[index] = null;
                count--;
                return item;
            }
        }
        plainStyle.SetData(obj);
        plainStyle.SetRangesList(null);
        return plainStyle;
    }

    /// <summary>
    /// Collects the names that start with a pooled prefix, sorted by SortedList's default comparer;
    /// a repeated name appears once.
    /// </summary>
    internal string[] GetSortedKeys()
    {
        SortedList sortedList = new SortedList();
        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i] != null && Slots[i].Name.StartsWith(StringPool.Lookup(-188052746)))
            {
                sortedList[Slots[i].Name] = true;
            }
        }
        string[] array = new string[sortedList.Count];
        sortedList.Keys.CopyTo(array, 0);
        return array;
    }
}
