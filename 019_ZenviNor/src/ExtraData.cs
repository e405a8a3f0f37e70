/*
 * Stores an entry count and an integer array for a record with a single fixed identifier;
 * ValidateRecordId throws ArgumentOutOfRangeException for any other identifier. The count and the
 * array are set separately, and nothing here checks one against the other.
 */
using System;

internal sealed class ExtraData : ContextBase
{
    private const int RecordIdentifier = 134248036;

    private int value;

    private int[] entries;

    public int GetRecordId()
    {
        return RecordIdentifier;
    }

    public void ValidateRecordId(int identifier)
    {
        switch (identifier)
        {
            case RecordIdentifier:
                // ok
                break;

            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691390), ResourceStrings2.GetString(-923691369));
        }
    }

    public int GetEntryCount()
    {
        return this.value;
    }

    public void SetEntryCount(int value)
    {
        this.value = value;
    }

    public int[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(int[] value)
    {
        this.entries = value;
    }

    internal override ShallowCopyable Clone()
    {
        ExtraData copy = (ExtraData)base.Clone();
        // The array is copied after the base clone, so editing one object's entries leaves the
        // other's alone; a null array stays null.
        copy.entries = this.entries != null ? (int[])this.entries.Clone() : null;
        return copy;
    }
}
