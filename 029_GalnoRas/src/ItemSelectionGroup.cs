/*
 * Keeps an ordered list of entries and tracks one active entry by its index, along with a title, a
 * lock flag and a level. InsertItem and AddItem create entries owned by this group; when a new
 * entry is created active, they clear the previous active entry's flag. OnEntryChanged brings
 * activeIndex back into line with an entry's own flag after that flag changes. GetActiveItem
 * throws if the stored index points at an entry that is no longer flagged active.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ItemSelectionGroup
{
    private readonly List<ItemEntry> items;
    /// <summary>
    /// Index of the active entry in items, or -1 when no entry is active.
    /// </summary>
    private int activeIndex;
    private string title;
    private bool locked;
    private byte level;

    public ItemSelectionGroup()
    {
        items = new List<ItemEntry>();
        activeIndex = -1;
        // The level starts at 1; the title stays null until it is set.
        SetLevel(1);
    }

    public ItemSelectionGroup(string initialTitle)
        : this()
    {
        if (!TextFlow.IsNullOrEmpty(initialTitle))
        {
            title = initialTitle;
        }
    }

    private void OnEntryChanged(ItemEntry entry)
    {
        if (entry == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678623040));
        }
        // Rejects entries owned by another group first, then entries missing from the list.
        if (!ReferenceEquals(this, entry.GetOwner()))
        {
            throw new InvalidOperationException(StringTable.Lookup(678622860));
        }
        int index = items.IndexOf(entry);
        if (index < 0)
        {
            throw new InvalidOperationException(StringTable.Lookup(678622916));
        }
        // On activation, the previous active entry's flag is cleared and activeIndex moves to this
        // entry. Reactivating the current entry changes nothing.
        if (entry.IsActive())
        {
            if (activeIndex == index)
            {
                return;
            }
            if (activeIndex >= 0)
            {
                items[activeIndex].isActive = false;
            }
            activeIndex = index;
            return;
        }
        // On deactivation, the index is reset only if it pointed at this entry; deactivating any
        // other entry leaves it alone.
        if (activeIndex == index)
        {
            activeIndex = -1;
        }
    }

    public ItemEntry InsertItem(bool active, bool enabled, string text, string value)
    {
        ItemEntry entry = new ItemEntry(this, active, enabled, text, value);
        if (items.Count == 0)
        {
            items.Add(entry);
        }
        else
        {
            items.Insert(0, entry);
        }
        // Inserting at 0 shifts every existing entry up by one, so the stored index is incremented
        // first. For example, with the active entry at 2, an insert moves it to 3. If the new
        // entry is active, entry 3 is then cleared and activeIndex becomes 0.
        if (activeIndex >= 0)
        {
            activeIndex++;
        }
        if (active)
        {
            if (activeIndex >= 0)
            {
                items[activeIndex].isActive = false;
            }
            activeIndex = 0;
        }
        return entry;
    }

    public ItemEntry AddItem(bool active, bool enabled, string text, string value)
    {
        ItemEntry entry = new ItemEntry(this, active, enabled, text, value);
        items.Add(entry);
        if (active)
        {
            if (activeIndex >= 0)
            {
                items[activeIndex].isActive = false;
            }
            // The new entry was appended, so its index is Count - 1.
            activeIndex = items.Count - 1;
        }
        return entry;
    }

    public ItemEntry GetActiveItem()
    {
        if (activeIndex < 0)
        {
            return null;
        }
        ItemEntry entry = items[activeIndex];
        // The stored index must still point at an entry flagged active; otherwise the group's
        // state is inconsistent and the method throws.
        if (!entry.IsActive())
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678622825), activeIndex));
        }
        return entry;
    }

    public bool GetLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsEmpty()
    {
        return items.Count == 0;
    }

    public int GetCount()
    {
        return items.Count;
    }

    public ItemEntry this[int index]
    {
        get
        {
            // Negative and too-large indexes are checked separately, each with its own message.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678622702), index, StringTable.Lookup(678492209));
            }
            if (index >= items.Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678622715), index, StringTable.Lookup(678622704));
            }
            return items[index];
        }
    }

    public byte GetLevel()
    {
        return level;
    }

    public void SetLevel(byte value)
    {
        level = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        // The setter throws on a null or empty title, while the constructor silently ignores one.
        if (TextFlow.IsNullOrEmpty(value))
        {
            throw new ArgumentException(StringTable.Lookup(678622525), StringTable.Lookup(678622567));
        }
        title = value;
    }

    internal sealed partial class ItemEntry
    {
        private readonly ItemSelectionGroup owner;
        internal bool isActive;
        private bool enabled;
        private string text;
        private string value;

        internal ItemEntry(ItemSelectionGroup group)
        {
            // Every entry needs an owner, because OnEntryChanged checks that the owner is this
            // group.
            if (group == null)
            {
                throw new ArgumentNullException(StringTable.Lookup(678623020), StringTable.Lookup(678623033));
            }
            owner = group;
        }

        internal ItemEntry(ItemSelectionGroup group, bool active, bool isEnabled, string entryText, string entryValue)
            : this(group)
        {
            // isActive is assigned directly; InsertItem and AddItem adjust activeIndex themselves
            // afterwards.
            isActive = active;
            SetEnabled(isEnabled);
            SetText(entryText);
            SetValue(entryValue);
        }
    }
}
