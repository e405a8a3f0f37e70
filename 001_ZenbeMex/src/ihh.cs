/*
 * Provides type and DBNull helpers, a cursor that steps through a fixed list of run collections,
 * and an abstract emitter for list-kind values. ListRowReader hands each list item to its base
 * cursor in turn and records the previous one. ValueEmitter.Emit writes null directly. Otherwise
 * it runs its opening steps once, delegates each item to ProcessItem, and runs its closing steps
 * once, only after ProcessItem succeeds; the ehfd and ehfe flags in the shared state keep those
 * steps from repeating.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ZenbeMex;

internal sealed class TypeHelpers
{
    private TypeHelpers()
    {
    }

    /// <summary>
    /// True when etpz holds for t, or when etpy does not.
    /// </summary>
    internal static bool IsPassThroughType(Type t)
    {
        return TypeUtil.etpz(t) || !TypeUtil.etpy(t);
    }

    /// <summary>
    /// When etpz holds, returns etqc's result for t; otherwise returns t unchanged.
    /// </summary>
    internal static Type ResolveType(Type t)
    {
        if (TypeUtil.etpz(t))
            return TypeUtil.etqc(t);
        return t;
    }

    /// <summary>
    /// Only DBNull becomes null; every other value, null included, is returned as is.
    /// </summary>
    internal static object NullIfDbNull(object value)
    {
        if (Convert.IsDBNull(value))
            return null;
        return value;
    }
}

internal sealed class ListRowReader : StoryCursorBase
{
    private readonly List<IRunCollection> items;
    private int nextIndex;

    /// <summary>
    /// Leaves items null, so AdvanceToNextRow on this instance always returns false.
    /// </summary>
    public ListRowReader(IRunCollection first, IRunCollection start, IRunCollection end, StoryType storyType)
        : base(first, start, end, storyType)
    {
    }

    public ListRowReader(List<IRunCollection> items, IRunCollection start, IRunCollection end, StoryType storyType)
        : base(null, start, end, storyType)
    {
        this.items = items;
        nextIndex = 0;
    }

    public bool AdvanceToNextRow(RenderContext4 context)
    {
        // Once the list is used up this keeps returning false, because nextIndex is never reset.
        if (items == null || nextIndex >= items.Count)
            return false;
        // On the first call bbec() is still null, so context.dhrd.zqc() is passed to bbed instead
        // of a previous item.
        bbed(bbec() == null ? context.dhrd.zqc() : bbec());
        // Post-increment reads items[0] first; with two items, calls one and two return true and
        // call three returns false.
        bbec(items[nextIndex++]);
        context.dhrd.zqd(bbec());
        if (TextUtilities.EqualsIgnoreCase(StringTable.cgza(1246952081), bbec().fasd().dryz()))
            context.dhrm(StringTable.cgza(1246947304), (object)null);
        return true;
    }
}

internal abstract class ValueEmitter<T0, T1> : EmitterBase<T0>
{
    protected abstract void ApplyValue(in T1 context, ref ConvertState state);

    protected abstract bool ProcessItem(WriteContext writer, T0 value, ConvertContext context, ref RunState state);

    protected ValueEmitter()
    {
    }

    [SpecialName]
    internal override bool IsEmptyAllowed()
    {
        return true;
    }

    private protected sealed override ValueKindEnum GetValueKind()
    {
        return ValueKindEnum.LIST;
    }

    [SpecialName]
    internal override Type ElementType()
    {
        return typeof(T1);
    }

    protected virtual void LoadValue(ref ConvertHint hint, [ParameterTag] ref ConvertState state, ConvertContext context)
    {
        // A null bwes() result counts as false, so loading goes on.
        if (state.bwes()?.dlpx(ref state) ?? false)
            return;
        Descriptor2 descriptor = state.bwei.cpcn;
        // fkpr is filled in by epis only when missing, then invoked.
        if (descriptor.fkpr == null)
            StackChecker.epis(descriptor, ref hint, ref state);
        state.bwei.cpcm = descriptor.fkpr();
    }

    protected virtual void ResetState(ref ConvertState state, ConvertContext context)
    {
    }

    protected static ItemList<T1> GetTypedSource(Descriptor2 descriptor)
    {
        return ((TypedDescriptor<T1>)(object)descriptor).fkur;
    }

    protected static ItemList<T1> GetCurrentList(ref RunState state)
    {
        return (ItemList<T1>)state.bjop.ehez.dlpy();
    }

    internal override bool Emit(WriteContext writer, T0 value, ConvertContext context, ref RunState state)
    {
        bool result;
        // A null value is written via dmvf and succeeds without touching the open or close flags.
        if (value == null)
        {
            writer.dmvf();
            result = true;
        }
        else
        {
            Descriptor2 descriptor = state.bjop.ehfb;
            // Because ehfd is set here, a repeat call with the same state skips straight to
            // ProcessItem.
            if (!state.bjop.ehfd)
            {
                state.bjop.ehfd = true;
                descriptor.fkpt?.Invoke((object)value);
                if (state.bjpj() && zqf())
                    state.bjop.ehfi = ContextFactory.bsjf((ElementHandle)this, ref state, writer);
                writer.dmuv();
                state.bjop.ehez = descriptor.elbn().fkqd;
            }
            result = ProcessItem(writer, value, context, ref state);
            if (result)
            {
                // When ProcessItem returns false, ehfe stays unset, so a later call with the same
                // state can still close.
                if (!state.bjop.ehfe)
                {
                    state.bjop.ehfe = true;
                    writer.dmuy();
                    if (state.bjop.ehfi != 0)
                        writer.dmuz();
                }
                descriptor.fkpu?.Invoke((object)value);
            }
        }
        return result;
    }
}
