/*
 * Writes a T0 value as a text-kind leaf, with the item-specific body supplied by subclasses
 * through ProcessValue. TryWrite keeps per-frame flags in input.ccdm so that the opening and
 * closing steps each run once, even across repeated calls. The opening steps are the start
 * callback, optional reference resolution, writer.enjp and caching cvsa. The closing steps are
 * writer.enjs and an optional enjt. GetCachedValue reads the cvsa that TryWrite stores, so it is
 * only meaningful after that opening step.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;

internal abstract class StateProcessor<T0, T1> : ValueConverter3<T0>
{
    protected abstract void ApplyState2(in T1 snapshot, ref CursorState context);

    protected abstract bool ProcessValue(ValueWriter writer, T0 item, SerializationContext settings, ref WriteState input);

    protected StateProcessor()
    {
    }

    internal override bool IsLeaf()
    {
        return true;
    }

    private protected sealed override NodeKindEnum NodeKind()
    {
        return NodeKindEnum.Text;
    }

    internal override Type ValueType()
    {
        // Reports T1, not the written type T0, as the value type.
        return typeof(T1);
    }

    protected virtual void InvokeResolver(ref Reader2 section, [Argument] ref CursorState context, SerializationContext settings)
    {
        // A scope whose fbsr returns true handles this position itself, and no resolver runs.
        if (context.GetCurrentScope()?.fbsr(ref context) ?? false)
        {
            return;
        }

        CallState adapter = context.current.dfgq;
        if (adapter.fkhc == null)
        {
            // A null fkhc delegate is passed to Diagnostics2.awnq before the invocation below.
            Diagnostics2.awnq(adapter, ref section, ref context);
        }

        context.current.dfgp = adapter.fkhc();
    }

    protected virtual void OnPrepare(ref CursorState context, SerializationContext settings)
    {
    }

    protected static ElementReader2<T1> CastLoader(CallState adapter)
    {
        // Casting through object lets the generic cast compile; an adapter that is not a
        // ListSource<T1> throws InvalidCastException.
        return ((ListSource<T1>)(object)adapter).fjpf;
    }

    protected static ElementReader2<T1> GetCachedValue(ref WriteState input)
    {
        return (ElementReader2<T1>)(object)input.ccdm.cvsa.fbss();
    }

    internal override bool TryWrite(ValueWriter writer, T0 item, SerializationContext settings, ref WriteState input)
    {
        bool result;
        if (item == null)
        {
            // A null item is written through enjz and counts as complete.
            writer.enjz();
            result = true;
        }
        else
        {
            CallState adapter = input.ccdm.cvsc;
            // cvse marks the opening steps as done, so a call repeated after ProcessValue returned
            // false skips them.
            if (!input.ccdm.cvse)
            {
                input.ccdm.cvse = true;
                adapter.fkhe?.Invoke(item);
                if (input.cceg() && acyh())
                {
                    input.ccdm.cvsj = ReferenceResolver.amdw(this, ref input, writer);
                }

                writer.enjp();
                input.ccdm.cvsa = adapter.drin().fkho;
            }

            result = this.ProcessValue(writer, item, settings, ref input);
            if (result)
            {
                // cvsf ensures the closing steps run once, on the first call where ProcessValue
                // succeeds.
                if (!input.ccdm.cvsf)
                {
                    input.ccdm.cvsf = true;
                    writer.enjs();
                    // enjt is written only when cvsj holds a non-default value, as set by
                    // ReferenceResolver.amdw above.
                    if (input.ccdm.cvsj != default)
                    {
                        writer.enjt();
                    }
                }

                adapter.fkhf?.Invoke(item);
            }
        }

        return result;
    }
}

/// <summary>
/// Declares no members, so instances carry no state.
/// </summary>
internal sealed class EmptyMarker3
{
}
