/*
 * Adds items one at a time to a T0 collection kept in info.InitialValue.Create and reports itself
 * as multi-valued. It also supplies a List<T1> factory when none is configured.
 */
using System.Collections.Generic;

internal sealed class ListCollector2<T0, T1> : EnumerableProcessor<T0, T1> where T0 : ICollection<T1>
{
    public ListCollector2() : base()
    {
        ;
    }

    internal override bool IsMultiValued
    {
        get { return true; }
    }

    protected override void AppendItem(in T1 source, ref WriterState info)
    {
        T0 values = (T0)info.InitialValue.Create;
        values.Add(source);


        // The collection is written back to the state only when IsPropertyNotEmpty returns true.
        if (IsPropertyNotEmpty())
        {
            info.InitialValue.Create = values;
        }
    }

    protected override void ResetIfReadOnly(ref ValueReader rPr, [CollectionBuilder] ref WriterState info, SerializationContext context)
    {
        base.ResetIfReadOnly(ref rPr, ref info, context);
        // A read-only collection cannot take items, so the stored instance is cleared and the case
        // is passed to ErrorReporter3.
        if (((T0)info.InitialValue.Create).IsReadOnly)
        {
            info.InitialValue.Create = null;
            ErrorReporter3.HandleReadOnlyCollection(PropertyType, ref rPr, ref info);
        }
    }

    internal override void ConfigureFactory(DelegateFactories instructions, SerializationContext state)
    {
        // A factory is added only if none exists and a List<T1> is assignable to the property
        // type, for example IList<T1> or ICollection<T1>.
        if (instructions.CreateFunc == null && PropertyType.IsAssignableFrom(typeof(List<T1>)))
        {
            instructions.CreateFunc = delegate
            {
                return new List<T1>();
            };
        }
    }


}
