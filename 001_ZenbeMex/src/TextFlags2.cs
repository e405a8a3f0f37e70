/*
 * Packs two flags into one TextFlagBits value. The constructor ORs in the Strict and Relaxed bits
 * as requested, so both can be set, and each getter tests its own bit.
 */
using System.Diagnostics;

/// <exclude/>
internal struct TextFlags2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TextFlagBits flags;

    public TextFlags2(bool strict,
      bool relaxed)
    {
        flags = 0;
        if (strict)
        {
            flags |= TextFlagBits.Strict;
        }

        if (relaxed)
        {
            flags |= TextFlagBits.Relaxed;
        }
    }

    public bool IsStrict()
    {
        return
            (flags & TextFlagBits.Strict) != 0;
    }

    public bool IsRelaxed()
    {
        return
            (flags & TextFlagBits.Relaxed) != 0;
    }
}
