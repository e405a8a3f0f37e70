/*
 * Wraps an ElementHandle so that it can be used as an ItemList<T0>. The constructor copies the
 * handle's settings into the base through setters. Type queries, Parent and IsBuiltIn are answered
 * by the handle, and every write and entry read is forwarded to the handle's aaky, aenq or
 * ReadEntry methods. Unwrap hands back the wrapped handle.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class DelegatingMember<T0> : ItemList<T0>
{
    private readonly ElementHandle inner;

    private readonly bool flag;

    internal DelegatingMember(ElementHandle handle)
    {
        inner = handle;
        bxtq(handle.bxtp());
        bxtc(handle.bxtr());
        bxta(handle.bxsz());
        bxsz(handle.bxtc());
        bxtk(handle.bxtj());
        bxtm(handle.bxtl());
        // aens returns this value, read once from bxtl() here, and does not call the handle again
        // later.
        flag = handle.bxtl();
    }

    [SpecialName]
    internal override Type ElementType()
    {
        return inner.ElementType();
    }

    [SpecialName]
    internal override Type KeyType()
    {
        return inner.KeyType();
    }

    [SpecialName]
    internal override ElementHandle Parent()
    {
        return inner.Parent();
    }

    [SpecialName]
    public override bool aens()
    {
        return flag;
    }

    [SpecialName]
    internal override bool IsBuiltIn()
    {
        return inner.IsBuiltIn();
    }

    [SpecialName]
    internal override ElementHandle Unwrap()
    {
        return inner;
    }

    public override void WriteValue(WriteContext writer, T0 value, ConvertContext context)
    {
        inner.aaky(writer, value, context);
    }

    internal override bool TryWriteValue(WriteContext writer, T0 value, ConvertContext context, ref RunState state)
    {
        // state is passed by reference, so any change the handle makes to it is seen by the
        // caller.
        return inner.aaky(writer, value, context, ref state);
    }

    public override void WriteDefault(WriteContext writer, [azj] T0 value, ConvertContext context)
    {
        // Default writes are the one write path that goes to aenq rather than an aaky overload.
        inner.aenq(writer, value, context);
    }

    internal override void WriteFlagged(WriteContext writer, T0 value, ConvertContext context, bool enabled)
    {
        // The bool argument selects the aaky overload that takes an enabled flag.
        inner.aaky(writer, value, context, enabled);
    }

    internal override void WriteEntry(WriteContext writer, T0 value, ContentId id)
    {
        inner.aaky(writer, value, id);
    }

    internal override sss ReadEntry(ContentId id)
    {
        return inner.ReadEntry(id);
    }
}
