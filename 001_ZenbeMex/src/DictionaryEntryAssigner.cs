#pragma warning disable CS0109

/// <summary>Assigns the entries of a dictionary value while it is read.</summary>
internal sealed class DictionaryEntryAssigner<T0, T1, T2> : KeyValueIterator<T0, T1, T2>
    where T0 : System.Collections.Generic.IDictionary<T1, T2>
{
    /// <summary>Initializes a new instance of the <see cref="DictionaryEntryAssigner{T0, T1, T2}" /> class.</summary>
    public DictionaryEntryAssigner()
    {
    }

    /// <summary>Gets a value indicating whether this assigner is supported.</summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsSupported() => true;

    /// <summary>Sets the dictionary item.</summary>
    protected override void ApplyValue(T1 key, in T2 value, SerializationContext context, ref CursorState state)
    {
        // Writing back is needed when T0 is a value type, because the cast gives a copy and the
        // change would otherwise be lost.
        T0 dictionary = (T0)state.current.Value;
        dictionary[key] = value;

        if (this.RequiresWriteBack())
            state.current.Value = dictionary;
    }

    /// <summary>Reads the dictionary value.</summary>
    protected override void ReadValue(ref Reader2 reader, [Argument] ref CursorState state)
    {
        base.ReadValue(ref reader, ref state);

        // A read-only dictionary cannot take entries, so the value is cleared and the read-only
        // case is handed to the diagnostics handler.
        if (((T0)state.current.Value).IsReadOnly)
        {
            state.current.Value = null;
            Diagnostics2.HandleReadOnly(this.GetTargetType(), ref reader, ref state);
        }
    }

    internal override void ConfigureFactory(CallState callState, SerializationContext context)
    {
        // A factory is supplied only when none is set and a Dictionary<T1, T2> can be assigned to
        // the target type.
        if (callState.Factory == null && this.GetTargetType().IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<T1, T2>)))
            callState.Factory = () => new System.Collections.Generic.Dictionary<T1, T2>();
    }
}
