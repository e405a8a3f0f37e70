/*
 * Wraps an ElementReader2 so it can be used as a ValueConverter3. The constructor copies six
 * settings from the reader into the base, and almost every override passes straight through to the
 * reader. The two exceptions are IsNullable, which answers from a value taken at construction, and
 * TryWriteValue, which sometimes writes through a ListSource held in the write state instead of
 * through the reader.
 */
using System;

internal sealed class ForwardingSource<T0> : ValueConverter3<T0>
{
    private readonly ElementReader2<T0> inner;
    private readonly bool isNullable;

    public ForwardingSource(ElementReader2<T0> source)
    {
        inner = source;
        // Each line copies one setting, but the getter and setter names do not match (acyb into
        // acyc, acyy into acyi, acyi into acyb), so keep the pairing exactly as written.
        acyc(source.acyb());
        acyx(source.acyw());
        acyi(source.acyy());
        acyb(source.acyi());
        acyq(source.acyp());
        acys(source.acyr());
        // Read once here. IsNullable keeps returning this value even if the reader changes later,
        // while the other queries ask the reader on every call.
        isNullable = source.acyr();
    }

    internal ElementReader2<T0> Inner()
    {
        return inner;
    }

    internal override Type GetValueType()
    {
        return Inner().GetValueType();
    }

    internal override Type GetKeyType()
    {
        return Inner().GetKeyType();
    }

    internal override JsonConverter GetResolver()
    {
        return Inner().GetResolver();
    }

    public override bool IsNullable()
    {
        return isNullable;
    }

    internal override bool IsNullable2()
    {
        return Inner().IsNullable2();
    }

    internal override bool IsReadOnly()
    {
        return Inner().IsReadOnly();
    }

    internal override bool IsValueKind()
    {
        return Inner().IsValueKind();
    }

    internal override bool IsCollection()
    {
        return Inner().IsCollection();
    }

    internal override bool TryGetValue(ref Reader2 reader, Type type, SerializationContext context, [Argument] ref CursorState state, out T0 value)
    {
        return Inner().TryGetValue(ref reader, type, context, ref state, out value);
    }

    internal override bool TryWriteValue(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state)
    {
        CallState callState = state.ccdm.cvsc;
        // The shortcut is taken only when ccdy is false, the call state's drii is true, fbvn on
        // cvsm is false and cceg is false. In that case the call state must be a ListSource<T0>,
        // and the method returns true without asking the wrapped reader.
        if (!state.ccdy && callState.drii() && !BitArrayUtil.fbvn(state.ccdm.cvsm) && !state.cceg())
        {
            ListSource<T0> source = (ListSource<T0>)callState;
            source.fjph(writer, value);
            return true;
        }
        return Inner().TryWriteValue(writer, value, context, ref state);
    }

    internal override void Apply(CallState state, SerializationContext context)
    {
        Inner().Apply(state, context);
    }

    internal override ConfigNode Resolve(SchemaContext schema)
    {
        return Inner().Resolve(schema);
    }
}
