/*
 * Abstract cipher base that passes a flag to its parent and keeps a required, non-null mode
 * descriptor, which Context returns.
 */
using System;

internal abstract class ConfiguredBase : CipherBase4
{
    internal ConfiguredBase(bool flag, ModeDescriptor context) : base(flag)
    {
        this.context = context ?? throw new ArgumentNullException(StringTable2.Lookup(-2077779798));
    }

    public ModeDescriptor Context()
    {
        return this.context;
    }

    private readonly ModeDescriptor context;
}
