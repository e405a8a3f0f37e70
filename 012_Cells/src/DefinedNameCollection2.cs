/*
 * Keeps a workbook's cell format entries in a list where the slot number is the format's identity,
 * so entries are replaced or nulled in place rather than shifted, and slot 15 serves as the
 * fallback entry. Named entries act as parents, and unnamed entries point at a parent's slot
 * through MoveIndex. The add and placement methods search from the top for an equal entry with the
 * same parent, and if none is found they store a copy made for this workbook in the lowest free
 * slot above the parent, or at the end. StoreAt is the shared placement step. The first time an
 * append finds more than 32768 entries, it frees entries that no column or cell references,
 * through ReleaseUnused and MarkUsedFormats, and then either packs the list with BuildRemapTable
 * or reuses a free slot. Compact, DetachUnusedRange and BuildRemapTable run the same sweeps for
 * callers, and BuildBorderFlagsArray summarises top and bottom border styles per entry.
 */
using System;
using System.Collections;

/// <summary>
/// Holds all the cell formats of a workbook.
/// </summary>
internal sealed class DefinedNameCollection2 : System.Collections.CollectionBase, CellFormatTable2
{
    /// <summary>
    /// Workbook that owns the list; every CellFormat7 created here is created for it, and comparing
    /// it by reference with an entry's GetWorkbook() is how formats from another workbook are
    /// detected.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private Workbook3 workbook;

    /// <summary>
    /// Allows the one-time compaction inside StoreAt; StoreAt clears it after its first attempt and
    /// only OnClearComplete sets it again.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool canCompact = true;

    /// <summary>
    /// The list starts empty; the methods here that read slot 15 need at least 16 entries, which
    /// InitializeDefaults or CopyFrom can supply.
    /// </summary>
    internal DefinedNameCollection2(Workbook3 workbookParam)
    {
        workbook = workbookParam;
    }

    /// <summary>
    /// Counts null slots too, since freed entries stay in the list as nulls.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int EntryCount()
    {
        return this.Count;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsPersisted()
    {
        return true;
    }

    /// <summary>
    /// Any index below 0 or past the end falls back to entry 15 instead of throwing, so this still
    /// throws when the list has fewer than 16 entries.
    /// </summary>
    public CellFormat7 GetAt(int index)
    {
        if (index < 0 || index >= InnerList.Count)
        {
            return (CellFormat7)InnerList[15];
        }
        return (CellFormat7)InnerList[index];
    }

    public CellFormat7 FindByName(string styleName)
    {
        // A null or empty name finds nothing, and null slots are skipped during the search.
        if (styleName == null || styleName == String.Empty)
        {
            return null;
        }
        // Searching from the top means that when two entries share a name the higher slot wins.
        for (int i = InnerList.Count - 1; i > -1; i--)
        {
            if (InnerList[i] != null && ((CellFormat7)InnerList[i]).GetName() == styleName)
            {
                return (CellFormat7)InnerList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike FindByName there is no guard on the name, so a null name matches an entry whose
    /// GetName() returns null; the highest matching slot or -1 is returned.
    /// </summary>
    public int IndexOfName(string styleName)
    {
        for (int i = InnerList.Count - 1; i > -1; i--)
        {
            if (InnerList[i] != null && ((CellFormat7)InnerList[i]).GetName() == styleName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Matches on each entry's BuiltInId rather than its position, returning the highest matching
    /// slot or -1.
    /// </summary>
    public int IndexOfId(int index)
    {
        for (int i = InnerList.Count - 1; i > -1; i--)
        {
            if (InnerList[i] != null && ((CellFormat7)InnerList[i]).BuiltInId == index)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Writes the slot directly with no search, workbook copy or compaction; the slot must already
    /// exist.
    /// </summary>
    public void SetAt(int index, CellFormat7 value)
    {
        InnerList[index] = value;
    }

    /// <summary>
    /// Same as AddWithContext with no CopyContext, which is then what the copies made there
    /// receive.
    /// </summary>
    public int Add(CellFormat7 style)
    {
        return AddWithContext(style, null);
    }

    /// <summary>
    /// Returns the slot of a format equal to value, adding one if needed, by one of three routes. A
    /// value with a parent (MoveIndex above 0 and not 4095) is matched among that parent's
    /// children. An unnamed value without one is matched among other parentless entries. A named
    /// value is written over the entry of the same name, after which a child of that entry with
    /// matching flags is found or created, and the child's slot is returned.
    /// </summary>
    public int AddWithContext(CellFormat7 value, CopyContext context)
    {
        // Each downward scan overwrites nullloc at every null it meets, so it ends as the lowest
        // free slot passed over.
        int nullloc = -1;
        if (value.MoveIndex > 0 && value.MoveIndex != 4095)
        {
            // A parent in this workbook can be used by its slot number as it stands.
            if (Object.ReferenceEquals(value.GetWorkbook(), workbook))
            {
                int k = value.MoveIndex;
                // Children are searched for only above both the parent and the reserved slots 0 to
                // 15, and the free slot for a new child comes from the same range, so a child
                // lands above its parent or at the end. Example: MoveIndex 20 scans down to 21;
                // MoveIndex 3 scans down to 16.
                int j = Math.Max(15, k);
                for (int i = InnerList.Count - 1; i > j; i--)
                {
                    if (InnerList[i] == null)
                    {
                        nullloc = i;
                        continue;
                    }
                    CellFormat7 st = (CellFormat7)InnerList[i];
                    // An entry counts as equal when it is the very same object, or when it has the
                    // same parent and StyleEquals holds.
                    if (Object.ReferenceEquals(value, st) ||
                        k == st.MoveIndex && value.StyleEquals(st)
                        )
                    {
                        return i;
                    }
                }
                // A fresh locked copy is stored instead of value itself, so the object the caller
                // passed never enters the list on this route.
                CellFormat7 s2 = new CellFormat7(workbook);
                s2.CopyStyle(value, context);
                s2.SetLocked(true);
                s2.MoveIndex = k;

                return StoreAt(s2, nullloc);
            }
            // From another workbook, the parent is looked up in the source workbook by slot and
            // then matched here by name, since its slot number there has no meaning in this list.
            CellFormat7 parent = value.GetWorkbook().GetFormats().GetAt(value.MoveIndex);
            if (!Object.ReferenceEquals(parent.GetWorkbook(), value.GetWorkbook()))
            {
                parent.SetWorkbook(value.GetWorkbook());
            }
            string parentName = parent.GetName();
            int parentLoc = InnerList.Count - 1;
            int secondNull = -1;
            // Scanning from the top, nullloc keeps the lowest free slot seen and secondNull the
            // previous, higher one; only slots above a matched parent are seen, or all slots when
            // nothing matches.
            for (; parentLoc > -1; parentLoc--)
            {
                if (InnerList[parentLoc] == null)
                {
                    secondNull = nullloc;
                    nullloc = parentLoc;
                }
                else if (((CellFormat7)InnerList[parentLoc]).GetName() == parentName)
                {
                    break;
                }
            }
            // No parent of that name exists here: an unlocked named copy of the parent takes the
            // lowest free slot and the locked child the next one up, so the child stays above it;
            // with no free slots both are appended, parent first.
            if (parentLoc < 0)
            {
                CellFormat7 parentCopy = new CellFormat7(workbook);
                parentCopy.CopyStyle(parent, context);
                parentCopy.SetName(parent.GetName());
                parentCopy.SetLocked(false);
                nullloc = StoreAt(parentCopy, nullloc);
                CellFormat7 child = new CellFormat7(workbook);
                child.CopyStyle(value, context);
                child.SetLocked(true);
                // The child's MoveIndex is the slot that StoreAt actually returned for the parent
                // copy.
                child.MoveIndex = nullloc;
                return StoreAt(child, secondNull);
            }
            // The copy is made before the child search because StyleEquals is checked on this
            // workbook's copy rather than on value.
            CellFormat7 copy = new CellFormat7(workbook);
            copy.CopyStyle(value, context);
            int parentIndex = parentLoc;
            // The second scan covers only slots above the parent, and it refreshes nullloc to the
            // lowest free slot in that range.
            parentLoc = InnerList.Count - 1;
            for (; parentLoc > parentIndex; parentLoc--)
            {
                if (InnerList[parentLoc] == null)
                {
                    nullloc = parentLoc;
                }
                else
                {
                    CellFormat7 st = (CellFormat7)InnerList[parentLoc];
                    if (Object.ReferenceEquals(value, st) ||
                        parentIndex == st.MoveIndex && copy.StyleEquals(st))
                    {
                        return parentLoc;
                    }
                }
            }
            copy.SetLocked(true);
            copy.MoveIndex = parentIndex;
            return StoreAt(copy, nullloc);
        }

        // Unnamed value without a parent: slot 15 is tried first, since it lies below the range
        // the scan covers.
        if (string.IsNullOrEmpty(value.GetName()))
        {
            if (value.StyleEquals((CellFormat7)InnerList[15]))
            {
                return 15;
            }
            CellFormat7 sCopy = value;
            CellFormat7 sCopye = null;
            // A format from another workbook is copied before comparing, and that copy is what
            // gets stored if nothing matches; a format from this workbook is compared as is, and a
            // new copy of it is stored.
            if (!Object.ReferenceEquals(workbook, value.GetWorkbook()))
            {
                sCopy = new CellFormat7(workbook);
                sCopy.CopyStyle(value, context);
                sCopye = sCopy;
            }
            for (int i = InnerList.Count - 1; i > 15; i--)
            {
                if (InnerList[i] == null)
                {
                    nullloc = i;
                }
                else
                {
                    CellFormat7 st = (CellFormat7)InnerList[i];
                    // Only parentless entries (MoveIndex 0) count here, so a child that happens to
                    // have the same properties is not reused.
                    if (Object.ReferenceEquals(sCopy, st) ||
                        (0 == st.MoveIndex && sCopy.StyleEquals(st)))
                    {
                        return i;
                    }
                }
            }
            CellFormat7 s2 = null;
            if (sCopye == null)
            {
                s2 = new CellFormat7(workbook);
                s2.CopyStyle(value, context);
            }
            else
            {
                s2 = sCopye;
            }
            return StoreAt(s2, nullloc);
        }
        // Named value: the entry of the same name is found from the top, while nullloc and
        // nullloc1 track the two lowest free slots above it, as on the parent route.
        int nullIndex = InnerList.Count - 1;
        int nullloc1 = -1;
        string name1 = value.GetName();
        for (; nullIndex >= 0; nullIndex--)
        {
            if (InnerList[nullIndex] == null)
            {
                nullloc1 = nullloc;
                nullloc = nullIndex;
                continue;
            }
            CellFormat7 st = (CellFormat7)InnerList[nullIndex];
            if (st.GetName() == name1)
            {
                // In the same workbook, the value object itself replaces the entry; otherwise the
                // existing entry keeps its slot and object and takes on value's properties.
                if (Object.ReferenceEquals(st.GetWorkbook(), value.GetWorkbook()))
                {
                    InnerList[nullIndex] = value;
                    break;
                }
                st.CopyStyle(value, null);
                break;
            }
        }
        // No entry of that name exists: value itself, unlocked, becomes the parent in the lowest
        // free slot or at the end. A locked child with applied flags 0 pointing at it goes to the
        // next free slot up or the end, and the child's slot is returned.
        if (nullIndex < 0)
        {
            value.SetLocked(false);
            nullloc = StoreAt(value, nullloc);
            CellFormat7 nStyle = new CellFormat7(workbook);
            nStyle.CopyStyle(value, null);
            nStyle.SetLocked(true);
            nStyle.SetAppliedFlags((byte)0);
            nStyle.MoveIndex = nullloc;
            return StoreAt(nStyle, nullloc1);
        }
        else
        {
            int loc = nullIndex;
            // lock the style
            value.SetLocked(true);
            // The flags are read after locking, used with MatchesFormat against existing children,
            // and put back on value after it is unlocked at the end.
            byte appliedFlags = value.GetAppliedFlags();
            nullIndex = InnerList.Count - 1;
            for (; nullIndex > loc; nullIndex--)
            {
                if (InnerList[nullIndex] == null)
                {
                    nullloc = nullIndex;
                }
                else
                {
                    CellFormat7 st = (CellFormat7)InnerList[nullIndex];
                    // A child of this parent that matches value under those flags is reused; value
                    // is unlocked before either return, so it always leaves unlocked.
                    if (st.MoveIndex == loc && st.MatchesFormat(value, appliedFlags))
                    {
                        value.SetLocked(false);
                        return nullIndex;
                    }
                }
            }
            // The new child uses CopyAll rather than CopyStyle, then takes applied flags 0 and the
            // parent's slot as its MoveIndex.
            CellFormat7 nStyle1 = new CellFormat7(workbook);
            nStyle1.CopyAll(value, context);
            nStyle1.SetLocked(true);
            nStyle1.SetAppliedFlags((byte)0);
            nStyle1.MoveIndex = loc;
            // unlock
            value.SetLocked(false);
            value.SetAppliedFlags(appliedFlags);
            return StoreAt(nStyle1, nullloc);
        }
    }

    /// <summary>
    /// Unlike GetAt there is no fallback to entry 15: an out-of-range index throws as ArrayList
    /// does, and the setter writes without any search.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public CellFormat7 this[int index]
    {
        get { return (CellFormat7)InnerList[index]; }
        set { InnerList[index] = value; }
    }

    /// <summary>
    /// Returns the slot of a child of parentIndex that is equal to format, adding a copy at the
    /// lowest free slot above max(14, parentIndex) or at the end. A parentIndex of 0 therefore
    /// searches down to slot 15. format is pinned while this runs, and its earlier pinned state is
    /// restored on both return paths. No SetLocked call is made on the stored copy.
    /// </summary>
    internal int PlaceEntry(CellFormat7 format, int parentIndex, CopyContext context)
    {
        bool wasPinned = format.IsPinned();
        format.SetPinned(true);
        CellFormat7 copy = null;
        CellFormat7 candidate = format;
        // A format from another workbook is compared through its local copy, which is also the
        // object stored.
        if (!Object.ReferenceEquals(workbook, format.GetWorkbook()))
        {
            copy = new CellFormat7(workbook);
            copy.CopyStyle(format, context);
            candidate = copy;
        }
        int emptyIndex = -1;
        for (int i = InnerList.Count - 1; i > Math.Max(14, parentIndex); i--)
        {
            if (InnerList[i] == null)
            {
                emptyIndex = i;
            }
            else
            {
                CellFormat7 existing = (CellFormat7)InnerList[i];
                if (Object.ReferenceEquals(format, existing) ||
                    parentIndex == existing.MoveIndex && candidate.StyleEquals(existing))
                {
                    format.SetPinned(wasPinned);
                    return i;
                }
            }
        }
        if (copy == null)
        {
            copy = new CellFormat7(workbook);
            copy.CopyStyle(format, context);
        }
        // The copy always takes parentIndex as its parent, whatever MoveIndex format had.
        copy.MoveIndex = parentIndex;
        format.SetPinned(wasPinned);
        return StoreAt(copy, emptyIndex);
    }

    /// <summary>
    /// Returns the highest slot from 15 up whose entry StyleEquals format, ignoring names and
    /// MoveIndex, or -1; nothing is ever added.
    /// </summary>
    internal int FindMatch(CellFormat7 format)
    {
        for (int i = InnerList.Count - 1; i > 14; i--)
        {
            if (InnerList[i] != null && format.StyleEquals((CellFormat7)InnerList[i]))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reuses a parentless entry (MoveIndex 0) from slot 15 up that StyleEquals format; otherwise
    /// it stores a copy, made without a CopyContext, in the lowest free slot of that range or at
    /// the end.
    /// </summary>
    internal int FindOrAdd(CellFormat7 format)
    {
        int emptyIndex = -1;
        for (int i = InnerList.Count - 1; i > 14; i--)
        {
            if (InnerList[i] == null)
            {
                emptyIndex = i;
            }
            else
            {
                CellFormat7 existing = (CellFormat7)InnerList[i];
                if (existing.MoveIndex == 0 && format.StyleEquals(existing))
                {
                    return i;
                }
            }
        }
        CellFormat7 copy = new CellFormat7(workbook);
        copy.CopyStyle(format, null);
        return StoreAt(copy, emptyIndex);
    }

    /// <summary>
    /// Starts from the entry at index, or entry 15 when index is out of range, and returns index
    /// unchanged when either its numeric format or its custom format string already matches, even
    /// if index was out of range. Otherwise a copy of that entry takes numberFormat when it is 0 or
    /// more, or customFormat when it is not, and goes through Add so that an equal existing entry
    /// is reused. Example: index -1, numberFormat 3, entry 15 holding 0 gives a copy of entry 15
    /// set to 3.
    /// </summary>
    internal int ResolveTarget(int numberFormat, string customFormat, int index)
    {
        CellFormat7 source;
        if (index < 0 || index >= Count)
        {
            source = (CellFormat7)InnerList[15];
        }
        else
        {
            source = (CellFormat7)InnerList[index];
        }
        if (numberFormat == source.GetNumberFormat())
        {
            return index;
        }
        if (customFormat != null && customFormat.Equals(source.GetCustomFormat()))
        {
            return index;
        }
        CellFormat7 copy = new CellFormat7(workbook);
        copy.CopyStyle(source, null);
        if (numberFormat > -1)
        {
            copy.SetNumberFormat(numberFormat);
        }
        else
        {
            copy.SetCustomFormat(customFormat);
        }
        return Add(copy);
    }

    /// <summary>
    /// Appends with no search, no reuse of free slots and no compaction, returning the new last
    /// index.
    /// </summary>
    internal int AppendEntry(CellFormat7 format)
    {
        InnerList.Add(format);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Behaves exactly like AppendEntry.
    /// </summary>
    internal int AppendNew(CellFormat7 format)
    {
        InnerList.Add(format);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Unlocks style and puts that object over the highest entry of the same name; failing that it
    /// fills the lowest free slot or appends directly, bypassing StoreAt and its compaction.
    /// SetOrInsert differs only in using StoreAt for that last step.
    /// </summary>
    internal int ReplaceOrAppend(CellFormat7 style)
    {
        style.SetLocked(false);
        string name = style.GetName();
        int emptyIndex = -1;
        for (int i = InnerList.Count - 1; i > -1; i--)
        {
            if (InnerList[i] == null)
            {
                emptyIndex = i;
            }
            else if (((CellFormat7)InnerList[i]).GetName() == name)
            {
                InnerList[i] = style;
                return i;
            }
        }
        if (emptyIndex != -1 && InnerList[emptyIndex] == null)
        {
            InnerList[emptyIndex] = style;
            return emptyIndex;
        }
        InnerList.Add(style);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Takes the lowest free slot from 15 up, with no equality search and no check of the parent
    /// relation, and appends without compaction when the list has no gap.
    /// </summary>
    internal int StoreInFreeSlot(CellFormat7 style)
    {
        int index = 15;
        int count = InnerList.Count;
        for (; index < count; index++)
        {
            if (InnerList[index] == null)
            {
                InnerList[index] = style;
                return index;
            }
        }
        InnerList.Add(style);
        return count;
    }

    /// <summary>
    /// Looks up by name only, and an existing entry of that name is returned untouched even if its
    /// properties differ from style. Otherwise, with beUnique, a named copy is stored and style
    /// itself stays out of the list; without it, style itself is stored. style is unlocked first in
    /// every case, and new entries go through StoreAt.
    /// </summary>
    public int AddOrFind(CellFormat7 style, bool beUnique, CopyContext context)
    {
        // unlock
        style.SetLocked(false);
        string name = style.GetName();
        int defaultloc = -1;
        int count = InnerList.Count;

        for (int i = count - 1; i > -1; i--)
        {
            if (InnerList[i] == null)
            {
                defaultloc = i;
            }
            else if (((CellFormat7)InnerList[i]).GetName() == name)
            {
                return i;
            }
        }
        if (beUnique)
        {
            CellFormat7 nStyle = new CellFormat7(workbook);
            nStyle.CopyStyle(style, context);
            nStyle.SetName(name);
            return StoreAt(nStyle, defaultloc);
        }
        return StoreAt(style, defaultloc);
    }

    /// <summary>
    /// Like AddOrFind without beUnique, except that an entry of the same name is replaced by style
    /// rather than returned.
    /// </summary>
    internal int SetOrInsert(CellFormat7 style)
    {
        // unlock
        style.SetLocked(false);
        string name = style.GetName();
        int emptyIndex = -1;
        for (int i = InnerList.Count - 1; i > -1; i--)
        {
            if (InnerList[i] == null)
            {
                emptyIndex = i;
            }
            else if (((CellFormat7)InnerList[i]).GetName() == name)
            {
                InnerList[i] = style;
                return i;
            }
        }
        return StoreAt(style, emptyIndex);
    }

    /// <summary>
    /// Rebuilds the list from copies of source's entries, keeping nulls in place so that every slot
    /// number, and so every MoveIndex, stays valid. Clear also re-arms compaction through
    /// OnClearComplete.
    /// </summary>
    internal void CopyFrom(DefinedNameCollection2 source)
    {
        Clear();
        int count = source.InnerList.Count;
        for (int i = 0; i < count; i++)
        {
            if (source.InnerList[i] == null)
            {
                InnerList.Add(null);
            }
            else
            {
                CellFormat7 copy = new CellFormat7(workbook);
                CellFormat7 original = (CellFormat7)source.InnerList[i];
                copy.CopyStyle(original, null);
                // MoveIndex and name are set explicitly after CopyStyle, so both come from the
                // source entry whatever CopyStyle carries over.
                copy.MoveIndex = original.MoveIndex;
                copy.SetName(original.GetName());
                InnerList.Add(copy);
            }
        }
    }

    /// <summary>
    /// Adds only the five fonts, with indexes 0 to 4, to the workbook's font collection; unlike
    /// InitializeDefaults, which starts with the same loop, it creates no format entries.
    /// </summary>
    internal void AddBuiltInNames()
    {
        NodeCollection fonts = workbook.GetFonts();
        for (int i = 0; i < 5; i++)
        {
            FontSpec font = new FontSpec(workbook, null, false);
            font.SetIndex(i);
            fonts.AddItem(font);
        }
    }

    /// <summary>
    /// Appends the default layout and relies on an empty list so that positions come out as 0 to
    /// 20. Slot 0 is the named, unlocked entry with BuiltInId 0. Slots 1 to 4 are unnamed and use
    /// fonts 1 and 2. Slot 15 is the only locked entry and has applied flags 0; it is the entry the
    /// fallbacks elsewhere read. Slots 16 to 20 are named entries with BuiltInIds 5, 4, 7, 3 and 6.
    /// </summary>
    internal void InitializeDefaults()
    {
        CellFormat7 format;
        NodeCollection fonts = workbook.GetFonts();
        // Fonts 0 to 4 are added first; the formats below refer to font indexes 0, 1 and 2.
        for (int i = 0; i < 5; i++)
        {
            FontSpec font = new FontSpec(workbook, null, false);
            font.SetIndex(i);
            fonts.AddItem(font);
        }

        format = new CellFormat7(workbook);
        format.SetLocked(false);
        format.SetName(StringPool.Lookup(-187826173));
        format.GetFont().SetIndex(0);
        format.SetNumberFormat(0);
        format.BuiltInId = 0;
        format.SetAppliedFlags((byte)252);
        InnerList.Add(format);

        for (int i = 0; i < 2; i++)
        {
            format = new CellFormat7(workbook);
            format.SetLocked(false);
            format.GetFont().SetIndex(1);
            format.SetNumberFormat(0);
            format.SetAppliedFlags((byte)8);
            InnerList.Add(format);
        }
        for (int i = 0; i < 2; i++)
        {
            format = new CellFormat7(workbook);
            format.SetLocked(false);
            format.GetFont().SetIndex(2);
            format.SetNumberFormat(0);
            format.SetAppliedFlags((byte)8);
            InnerList.Add(format);
        }
        // These sixteen entries fill slots 5 to 20, and i is the slot minus 5, so case 10 is slot
        // 15 and cases 11 to 15 are slots 16 to 20.
        for (int i = 0; i < 16; i++)
        {
            format = new CellFormat7(workbook);
            format.GetFont().SetIndex(0);
            format.SetLocked(i == 10);
            switch (i)
            {
                case 10:
                    format.SetAppliedFlags((byte)0);
                    break;
                case 11:
                    format.SetNumberFormat(9);
                    format.SetName(StringPool.Lookup(-187911540));
                    format.SetAppliedFlags((byte)4);
                    format.BuiltInId = 5;
                    break;
                case 12:
                    format.SetNumberFormat(44);
                    format.SetName(StringPool.Lookup(-187771052));
                    format.SetAppliedFlags((byte)4);
                    format.BuiltInId = 4;
                    break;
                case 13:
                    format.SetNumberFormat(42);
                    format.SetName(StringPool.Lookup(-187910814));
                    format.SetAppliedFlags((byte)4);
                    format.BuiltInId = 7;
                    break;
                case 14:
                    format.SetNumberFormat(43);
                    format.SetName(StringPool.Lookup(-187911496));
                    format.SetAppliedFlags((byte)4);
                    format.BuiltInId = 3;
                    break;
                case 15:
                    format.SetNumberFormat(41);
                    format.SetName(StringPool.Lookup(-187911534));
                    format.SetAppliedFlags((byte)4);
                    format.BuiltInId = 6;
                    break;
                default:
                    format.SetAppliedFlags((byte)8);
                    break;
            }
            InnerList.Add(format);
        }
    }

    /// <summary>
    /// Re-arms the one-time compaction in StoreAt once the list has been emptied.
    /// </summary>
    protected override void OnClearComplete()
    {
        base.OnClearComplete();
        canCompact = true;
    }

    /// <summary>
    /// Stores the format in the given free slot, or appends it; when the collection grows
    /// too large it is compacted once first so that free slots can be reused.
    /// </summary>
    private int StoreAt(CellFormat7 style, int empty)
    {
        if (empty > -1)
        {
            InnerList[empty] = style;
            return empty;
        }
        empty = InnerList.Count;
        if (canCompact)
        {
            // The compaction runs only when an append would go past more than 32768 entries.
            // ReleaseUnused, in None mode, first nulls or trims unreferenced entries above slot
            // 15.
            if (empty > 32768)
            {
                int nullcount = ReleaseUnused(32768, CompactMode.None);
                canCompact = false;
                empty = InnerList.Count;
                if (nullcount > 0)
                {
                    // Shift binds more loosely than subtraction, so this tests (remaining slots
                    // minus free slots) times 8 against the count, that is, fewer than one slot in
                    // eight still in use; if so, the list is packed and style is appended.
                    // Example: 40000 slots with 36000 free gives 4000 << 3 = 32000 < 40000, so the
                    // list is packed.
                    if (empty - nullcount << 3 < empty)
                    {
                        BuildRemapTable();
                        empty = InnerList.Count;
                    }
                    else
                    {
                        // find the empty block
                        for (int i = 16; i < empty; i++)
                        {
                            if (InnerList[i] == null)
                            {
                                // If style's parent sits above the free slot, placing style there
                                // would put a child below its parent. Instead, the parent is
                                // copied down into the free slot and every child above the old
                                // slot is repointed to it. Example: free slot 20, parent at 500:
                                // children pointing at 500 now point at 20, and style goes to a
                                // free slot between 21 and 499 if there is one, else to 500.
                                if (style.MoveIndex > i)
                                {
                                    int minIndex = style.MoveIndex;
                                    // change the index before move
                                    for (int j = empty - 1; j > minIndex; j--)
                                    {
                                        if (InnerList[j] != null &&
                                            ((CellFormat7)InnerList[j]).MoveIndex == minIndex)
                                        {
                                            ((CellFormat7)InnerList[j]).MoveIndex = i;
                                        }
                                    }
                                    InnerList[i] = InnerList[minIndex];
                                    style.MoveIndex = i;
                                    // With more than one freed slot, a second gap above the
                                    // parent's new slot and below its old one is tried for style
                                    // first.
                                    if (nullcount > 1)
                                    {
                                        i++;
                                        // find the empty block before moveindex
                                        for (; i < minIndex; i++)
                                        {
                                            if (InnerList[i] == null)
                                            {
                                                InnerList[i] = style;
                                                return i;
                                            }
                                        }
                                    }
                                    InnerList[minIndex] = style;
                                    return minIndex;
                                }
                                InnerList[i] = style;
                                return i;
                            }
                        }
                    }
                }
            }
        }
        InnerList.Add(style);
        return empty;
    }

    /// <summary>
    /// Returns a bit array with one bit per remaining entry, in which bits 0 to 15 are set and a
    /// clear bit marks an entry that no default column, column or cell refers to. Trailing nulls
    /// above 15 are removed first, so the array length matches the trimmed count. Null is returned
    /// for 16 entries or fewer, when every slot above 15 is empty, or when every entry is
    /// referenced.
    /// </summary>
    internal BitArrayBase DetachUnusedRange()
    {
        if (InnerList.Count < 17)
        {
            return null;
        }
        BitArrayBase style1 = null;
        if (InnerList[(InnerList.Count - 1)] == null)
        {
            for (int num1 = InnerList.Count - 2; num1 > 15; num1--)
            {
                if (InnerList[num1] != null)
                {
                    // num1 becomes the count to keep, one past the highest used slot. Example: 30
                    // slots with 25 to 29 null and 24 used keeps 25.
                    num1++;
                    style1 = BitArrayBase.Create(num1);
                    InnerList.RemoveRange(num1, InnerList.Count - num1);
                    break;
                }
            }
            if (style1 == null)
            {
                return null;
            }
        }
        else
        {
            style1 = BitArrayBase.Create(InnerList.Count);
        }
        if (MarkUsedFormats(style1))
        {
            return null;
        }
        return style1;
    }

    /// <summary>
    /// Sets bits 0 to 15, plus every format index above 0 taken from each sheet's default column
    /// info, its column entries, and each ValueBuffer's Version() and IndexOf2 results. It returns
    /// true as soon as no clear bit remains, which is checked after each sheet's columns and again
    /// after its cells, so callers can stop early. False means some bit stayed clear after all
    /// sheets.
    /// </summary>
    private bool MarkUsedFormats(BitArrayBase use)
    {
        use.SetRange(0, 16, true);
        int index;
        ColumnInfoCollection columns;
        for (int sheetIndex = workbook.Count - 1; sheetIndex > -1; sheetIndex--)
        {
            Worksheet2 sheet = workbook[sheetIndex].GetWorksheet();
            columns = sheet.GetColumns();
            if (columns.DefaultColumnInfo != null)
            {
                if (columns.DefaultColumnInfo.GetFormatIndex() > 0)
                {
                    use[columns.DefaultColumnInfo.GetFormatIndex()] = true;
                }
            }
            for (int i = columns.Count - 1; i > -1; i--)
            {
                index = columns.GetEntryAt(i).GetFormatIndex();
                if (index > 0)
                {
                    use[index] = true;
                }
            }
            if (!use.HasClearBits())
            {
                return true;
            }
            CellItem cells = sheet.GetCellStore().Values.CreateIterator(-1, -1, false);
            while (cells.IsReady())
            {
                ValueBuffer value = cells.GetCurrent();
                index = value.Version();
                if (index > 0)
                {
                    use[index] = true;
                }
                // When Count() is above 0, each position from GetFullRange is read through
                // IndexOf2 until NextIndex() returns a negative value.
                if (value.Count() > 0)
                {
                    Cursor cursor = value.GetFullRange();
                    while (true)
                    {
                        int position = cursor.NextIndex();
                        if (position < 0)
                        {
                            break;
                        }
                        index = value.IndexOf2(position);
                        if (index > 0)
                        {
                            use[index] = true;
                        }
                    }
                }
            }
            if (!use.HasClearBits())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Frees unreferenced entries through ReleaseUnused, then also drops named entries above slot
    /// 15 that no higher entry uses as a parent, returning the number of slots freed. start is the
    /// target length. Options other than None return early when ReleaseUnused already freed enough,
    /// and Reverse also stops during the scan once the target is met. If nothing above 15 is kept,
    /// the list is cut back to 16 entries and 0 is returned.
    /// </summary>
    internal int Compact(int start, CompactMode option)
    {
        int index = ReleaseUnused(start, option);
        int num2 = InnerList.Count;
        // start now holds the number of slots still to free. Example: 40000 entries after the
        // release with start 32768 leaves 7232.
        start = num2 - start;
        if (option != CompactMode.None)
        {
            if (index >= start)
            {
                return index;
            }
        }
        // flag1 stays true while the top of the list is being walked. Nulls there are passed over,
        // and named entries without children are skipped in None mode or counted toward the target
        // in Reverse mode, so all of them fall inside the range trimmed once the first kept entry
        // is reached.
        bool flag1 = true;
        for (int num1 = num2 - 1; num1 > 15; num1--)
        {
            if (flag1)
            {
                if (InnerList[num1] != null)
                {
                    if (!string.IsNullOrEmpty(((CellFormat7)InnerList[num1]).GetName()))
                    {
                        // A named entry has children if any higher entry's MoveIndex names its
                        // slot.
                        bool flag2 = true;
                        for (int i = num1 + 1; i < num2; i++)
                        {
                            if (InnerList[i] != null && ((CellFormat7)InnerList[i]).MoveIndex == num1)
                            {
                                flag2 = false;
                                break;
                            }
                        }
                        if (flag2)
                        {
                            if (option != CompactMode.Reverse)
                            {
                                continue;
                            }
                            else
                            {
                                // In Reverse, each such top entry lowers the number still needed
                                // by one; once the freed count reaches that number, everything
                                // from here up is cut and the scan ends.
                                start--;
                            }
                            if (index < start)
                            {
                                continue;
                            }
                            InnerList.RemoveRange(num1, num2 - num1);
                            return index;
                        }
                    }
                    // This is the first entry kept from the top: everything above it is removed,
                    // num2 shrinks to match, and the top-walking mode ends.
                    flag1 = false;
                    if (num1 < InnerList.Count - 1)
                    {
                        int num4 = num2 - num1 - 1;
                        InnerList.RemoveRange(num1 + 1, num4);
                        num2 -= num4;
                    }
                }
            }
            else
            {
                // Below the kept top, a named entry with no child above it is nulled in place, so
                // that the slot numbers of other entries do not move.
                if (InnerList[num1] != null && !string.IsNullOrEmpty(((CellFormat7)InnerList[num1]).GetName()))
                {
                    bool flag3 = true;
                    for (int j = num1 + 1; j < num2; j++)
                    {
                        if (InnerList[j] != null && ((CellFormat7)InnerList[j]).MoveIndex == num1)
                        {
                            flag3 = false;
                            break;
                        }
                    }
                    if (flag3)
                    {
                        index++;
                        InnerList[num1] = null;
                        if (option == CompactMode.Reverse && index >= start)
                        {
                            return index;
                        }
                    }
                }
            }
        }
        // No entry above slot 15 was kept, so the list is cut back to the 16 reserved slots.
        if (flag1)
        {
            InnerList.RemoveRange(16, num2 - 16);
            return 0;
        }
        return index;
    }

    /// <summary>
    /// Nulls or trims unnamed entries above slot 15 that MarkUsedFormats leaves unmarked; named
    /// entries and existing nulls are marked beforehand, so they are never treated as unused. index
    /// is the target length and is turned into the number of slots to free. Options other than None
    /// return early when the existing nulls already suffice, and Reverse also stops once enough are
    /// freed. If no entry above 15 exists, the list is cut to 16 entries and 0 is returned.
    /// </summary>
    private int ReleaseUnused(int index, CompactMode option)
    {
        int index2;
        BitArrayBase range = null;
        index2 = 0;
        bool flag = true;
        for (int num2 = InnerList.Count - 1; 15 < num2; num2--)
        {
            if (flag)
            {
                if (InnerList[num2] != null)
                {
                    // The array reaches up to the highest used slot, and the trailing nulls above
                    // it are removed at once.
                    range = BitArrayBase.Create(num2 + 1);
                    if (num2 < InnerList.Count - 1)
                    {
                        InnerList.RemoveRange(num2 + 1, InnerList.Count - num2 - 1);
                    }
                    flag = false;
                    if (!string.IsNullOrEmpty(((CellFormat7)InnerList[num2]).GetName()))
                    {
                        range[num2] = true;
                    }
                }
            }
            else if (InnerList[num2] == null)
            {
                // index2 counts the gaps already present, which are marked so the second pass does
                // not null them again.
                index2++;
                range[num2] = true;
            }
            else if (!string.IsNullOrEmpty(((CellFormat7)InnerList[num2]).GetName()))
            {
                range[num2] = true;
            }
        }
        if (flag)
        {
            if (InnerList.Count > 16)
            {
                InnerList.RemoveRange(16, InnerList.Count - 16);
            }
            return 0;
        }
        // Example: 40001 slots with a target of 32768 leaves 7233 to free.
        index = range.GetLength() - index;
        if (option != CompactMode.None && index2 >= index)
        {
            return index2;
        }
        if (MarkUsedFormats(range))
        {
            return index2;
        }
        // The second pass works from the top. Unmarked top entries are left for trimming, and in
        // Reverse each one lowers the number still needed. Marked nulls at the top are removed
        // from the pre-existing gap count, since trimming drops them. The first marked entry that
        // is not null ends this mode and cuts everything above it.
        flag = true;
        for (int num3 = range.GetLength() - 1; num3 > 15; num3--)
        {
            if (flag)
            {
                if (!range[num3])
                {
                    if (option == CompactMode.Reverse)
                    {
                        index--;
                        if (index2 >= index)
                        {
                            InnerList.RemoveRange(num3, range.GetLength() - num3);
                            return index2;
                        }
                    }
                }
                else
                {
                    if (index2 > 0 && InnerList[num3] == null)
                    {
                        index--;
                        index2--;
                        continue;
                    }
                    if (num3 < range.GetLength() - 1)
                    {
                        InnerList.RemoveRange(num3 + 1, range.GetLength() - num3 - 1);
                    }
                    flag = false;
                    // From here index2 restarts at 0 and counts only the entries this pass nulls,
                    // which is the value returned.
                    index2 = 0;
                }
            }
            else if (!range[num3])
            {
                // An unmarked entry below the kept top is nulled rather than removed, so every
                // other slot number stays valid.
                index2++;
                InnerList[num3] = null;
                if (option == CompactMode.Reverse && index2 >= index)
                {
                    return index2;
                }
            }
        }
        if (flag)
        {
            InnerList.RemoveRange(16, range.GetLength() - 16);
            return 0;
        }
        return index2;
    }

    /// <summary>
    /// Packs the entries above slot 15 downward to close null gaps, and from the first gap on
    /// merges unnamed entries into an earlier equal unnamed entry with the same parent. It returns
    /// the old-to-new map: remap[0] holds the first slot that changed, and every old slot at or
    /// above it maps to its new slot. A merged entry maps to the entry it matched, and null slots
    /// map to 0. MoveIndex values are rewritten through the map. Null is returned when 16 or fewer
    /// entries remain after trimming, or when nothing moved.
    /// </summary>
    internal int[] BuildRemapTable()
    {
        int i;
        int[] remap = null;
        int count = InnerList.Count;
        if (InnerList[count - 1] == null)
        {
            // Trailing nulls are cut first, with count ending one beyond the highest used slot.
            // Example: 30 slots with 27 to 29 null keeps 27.
            count -= 2;
            for (; count > 15; count--)
            {
                if (InnerList[count] != null)
                {
                    break;
                }
            }
            count++;
            InnerList.RemoveRange(count, InnerList.Count - count);
            if (count < 17)
            {
                return null;
            }
        }
        int newEnd = -1;
        int noRemap;
        bool init = false;
        noRemap = -1;
        int num3 = -1;
        int copyStyleEmptyLoc;
        // Example: slot 16 holds A, 17 is null, 18 holds unnamed B, and 19 holds C, equal to B
        // with the same parent. Slot 17 opens the map with remap[0] = 17, B moves to 17 (remap[18]
        // = 17), C is merged (remap[19] = 17), and the list ends at 18.
        for (i = 16; i < count; i++)
        {
            if (InnerList[i] == null)
            {
                if (!init)
                {
                    // The first gap creates the map and starts the write position newEnd here;
                    // num3 records it, and entries below num3 never move.
                    init = true;
                    remap = new int[count];
                    remap[0] = i;
                    newEnd = i;
                    num3 = i;
                }
            }
            else
            {
                CellFormat7 style = (CellFormat7)InnerList[i];
                if (string.IsNullOrEmpty(style.GetName()))
                {
                    int moveIndex = style.MoveIndex;
                    // A parent between the first gap and the current slot has already moved, so it
                    // is compared by its new slot.
                    if (init && moveIndex > num3 && moveIndex < i)
                    {
                        moveIndex = remap[moveIndex];
                    }
                    bool find = false;
                    // Only the packed part below newEnd is searched, and every slot there holds an
                    // entry.
                    for (copyStyleEmptyLoc = newEnd - 1; copyStyleEmptyLoc > 15; copyStyleEmptyLoc--)
                    {
                        CellFormat7 str = (CellFormat7)InnerList[copyStyleEmptyLoc];
                        if (str.MoveIndex == moveIndex && string.IsNullOrEmpty(str.GetName()) && style.StyleEquals(str))
                        {
                            find = true;
                            if (init)
                            {
                                remap[i] = copyStyleEmptyLoc;
                                break;
                            }
                            else
                            {
                                init = true;
                                remap = new int[count];
                                remap[0] = i;
                                newEnd = i;
                                num3 = i;
                                remap[i] = copyStyleEmptyLoc;
                                break;
                            }
                        }
                    }
                    if (find)
                    {
                        continue;
                    }
                }
                if (init)
                {
                    // The entry moves down to newEnd, and a parent that has already moved is
                    // remapped now. A parent at or above the current slot has no new slot yet, so
                    // the first entry in that case is recorded in noRemap for the fix-up pass.
                    remap[i] = newEnd;
                    InnerList[newEnd] = style;
                    newEnd++;
                    int iMoveIndex = style.MoveIndex;
                    if (iMoveIndex > num3)
                    {
                        if (iMoveIndex < i)
                        {
                            style.MoveIndex = remap[iMoveIndex];
                        }
                        else if (noRemap < 0 && iMoveIndex < remap.Length)
                        {
                            noRemap = newEnd - 1;
                        }
                    }
                }
            }
        }
        if (init)
        {
            // After the leftover tail is dropped, every entry from noRemap up whose MoveIndex is
            // above noRemap takes its parent's mapped slot.
            InnerList.RemoveRange(newEnd, InnerList.Count - newEnd);
            if (noRemap > -1)
            {
                while (noRemap < newEnd)
                {
                    CellFormat7 style = (CellFormat7)InnerList[noRemap];
                    int iMoveIndex = style.MoveIndex;
                    if (iMoveIndex > noRemap && iMoveIndex < remap.Length)
                    {
                        style.MoveIndex = remap[iMoveIndex];
                    }
                    noRemap++;
                }
            }
        }
        return remap;
    }

    /// <summary>
    /// Packs two border styles into one byte and ORs them: the top border from GetBorders() gives
    /// 12 when heavy or 8 when solid, and the bottom border from GetEffectiveBorders() gives 3 or
    /// 2. Heavy is tested first, so it wins when both tests would pass. Example: a heavy top with a
    /// solid bottom gives 12 | 2 = 14. With no border set, 0 is returned before either side is
    /// read.
    /// </summary>
    internal static byte GetBorderFlags(CellFormat7 st)
    {
        BorderSet4 bd = st.GetBorders();
        if (bd == null)
        {
            return 0;
        }
        byte type = 0;

        BorderStyle2 b = bd[BorderSide.TopBorder].GetLineStyle();
        if (BorderInfo.IsHeavyStyle(b))
        {
            type |= 12;
        }
        else if (BorderInfo.IsSolidStyle(b))
        {
            type |= 8;
        }
        b = st.GetEffectiveBorders()[BorderSide.BottomBorder].GetLineStyle();
        if (BorderInfo.IsHeavyStyle(b))
        {
            type |= 3;
        }
        else if (BorderInfo.IsSolidStyle(b))
        {
            type |= 2;
        }
        return type;
    }

    /// <summary>
    /// Gives border flags for the entries from slot 15 up in compact form. It returns null for
    /// fewer than 16 entries or when all of them have flags 0, and a one-byte array holding the
    /// shared value when they are all equal. Otherwise it returns one byte per entry, with the
    /// slots below 15 left at 0.
    /// </summary>
    internal byte[] BuildBorderFlagsArray()
    {
        if (InnerList.Count < 16)
        {
            return null;
        }
        bool b = false;
        byte[] data = null;
        int i;
        byte type = GetBorderFlags((CellFormat7)InnerList[InnerList.Count - 1]);
        // Walking down from the second-to-last entry, nothing is stored until an entry differs
        // from the last one's value; at that point the array is created and the slots above it are
        // filled with that shared value.
        for (i = InnerList.Count - 2; i > 14; i--)
        {
            if (b)
            {
                data[i] = GetBorderFlags((CellFormat7)InnerList[i]);
                continue;
            }
            else
            {
                byte t = GetBorderFlags((CellFormat7)InnerList[i]);
                if (t != type)
                {
                    b = true;
                    data = new byte[InnerList.Count];

                    ArrayHelper.Fill(data, i + 1, data.Length, type);
                    data[i] = t;
                }
            }
        }
        if (b)
        {
            return data;
        }
        if (type == 0)
        {
            return null;
        }
        return new byte[] { type };
    }
}
