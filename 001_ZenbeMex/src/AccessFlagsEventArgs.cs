/*
 * Holds a raw access value, a separately supplied flag set and a change marker. The read, write
 * and execute queries each test the owner or group bit of the flag set and ignore the raw value.
 * Their results are merged into one mask. Setters are internal and getters are public.
 */
using System;

internal sealed class AccessFlagsEventArgs : EventArgs
{
    private CharCode rawValue;
    private bool hasChanges;
    private ContextHandle flagSet;

    public AccessFlagsEventArgs()
    {
    }

    public AccessFlagsEventArgs(AccessFlagsEventArgs other)
    {
        rawValue = other.GetRawValue();
    }

    public CharCode GetRawValue()
    {
        return rawValue;
    }

    internal void SetRawValue(CharCode value)
    {
        rawValue = value;
    }

    public uint GetUnsignedValue()
    {
        // Casts the raw enum value to its unsigned numeric form.
        return (uint)rawValue;
    }

    public bool HasWriteAccess()
    {
        // True when either the owner or the group write bit is set; other bits do not count.
        return flagSet[CharCode.OwnerWrite] || flagSet[CharCode.GroupWrite];
    }

    public bool HasReadAccess()
    {
        return flagSet[CharCode.OwnerRead] || flagSet[CharCode.GroupRead];
    }

    public bool HasExecuteAccess()
    {
        return flagSet[CharCode.OwnerExecute] || flagSet[CharCode.GroupExecute];
    }

    public ModifierKeys GetCombinedAccess()
    {
        // Builds the mask from the three owner-or-group checks; with only GroupRead set the result
        // is just Read, and with no bits set it stays 0.
        ModifierKeys access = 0;
        access |= HasWriteAccess() ? ModifierKeys.Write : 0;
        access |= HasReadAccess() ? ModifierKeys.Read : 0;
        access |= HasExecuteAccess() ? ModifierKeys.Execute : 0;
        return access;
    }

    public ContextHandle GetFlagSet()
    {
        return flagSet;
    }

    internal void SetFlagSet(ContextHandle value)
    {
        flagSet = value;
    }

    public bool GetHasChanges()
    {
        return hasChanges;
    }

    internal void SetHasChanges(bool value)
    {
        hasChanges = value;
    }
}
