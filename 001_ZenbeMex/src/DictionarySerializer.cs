using System.Collections.Generic;

/// <summary>
/// Serializer for dictionaries.
/// </summary>
internal sealed class DictionarySerializer<T0, T1, T2> : KeyValueSerializer<T0, T1, T2> where T0 : IDictionary<T1, T2>
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsCollectionType()
    {
        return true;
    }

    /// <summary>
    /// Stores an item into the dictionary being deserialized.
    /// </summary>
    protected override void SetItem(T1 d, in T2 e, SerializationContext x, ref WriterState y)
    {	
        T0 dictionary = (T0)y.Current.Value;
        // The indexer adds or replaces, so a repeated key keeps the last value read and does not
        // throw.
        dictionary[d] = e;

        if (RequiresWriteBack())
        {
            // When T0 is a value type the cast unboxes a copy, and the change is kept only if it
            // is stored back.
            y.Current.Value = dictionary;
        }
    }

    /// <summary>
    /// Completes deserialization of the object.
    /// </summary>
    /// <param name="d">The deserialization result.</param>
    /// <param name="e">The current deserialization state.</param>
    protected override void CompleteAssignment(ref ValueReader d, ref WriterState e)
    {
        base.CompleteAssignment(ref d, ref e);

        if (((T0)e.Current.Value).IsReadOnly)
        {
            // Read-only dictionaries cannot be populated.
            e.Current.Value = null;
            ErrorReporter3.ReportReadOnly(this.GetTargetType(), ref d, ref e);
        }
    }

    internal override void ConfigureFactory(DelegateFactories d, SerializationContext e)
    {
        // A default factory is set only when none exists and a Dictionary<T1, T2> can be assigned
        // to the target type.
        if (d.Factory == null && GetTargetType().IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<T1, T2>)))
        {
            d.Factory = () => new Dictionary<T1, T2>();
        }
    }
}
