/*
 * Handles IList collection types whose items are plain objects. AppendItem adds read items to the
 * collection held in context.bwei.cpcm. WriteItems writes from the index saved in
 * context.bjop.ehfg and saves where to resume when it stops early.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ListSerializer<T0> : ListSerializerBase<T0, object> where T0 : System.Collections.IList
{
    public ListSerializer()
    {
    }

    [SpecialName]
    internal override bool SupportsMultipleItems()
    {
        return true;
    }

    protected override void AppendItem(in object item, ref WriterState context)
    {
        // If T0 is a struct, this cast unboxes a copy, so the Add reaches the stored collection
        // only through the write-back below.
        T0 collection = (T0) context.bwei.cpcm;
        collection.Add(item);
        if (IsEmptyElement())
            context.bwei.cpcm = collection;
    }

    protected override void ResetIfReadOnly(ref ValueReader target, [CollectionBuilder] ref WriterState context, SerializationContext ancestorClosingHandler)
    {
        base.ResetIfReadOnly(ref target, ref context, ancestorClosingHandler);
        // A read-only collection cannot take items, so the stored instance is dropped and the case
        // is passed to ErrorReporter3.epis.
        if (((T0) context.bwei.cpcm).IsReadOnly)
        {
            context.bwei.cpcm = null;
            ErrorReporter3.epis(GetTargetType(), ref target, ref context);
        }
    }

    protected override bool WriteItems(JsonWriter2 reader, T0 collection, SerializationContext closingHandler, ref SerializationState context)
    {
        System.Collections.IList cast = (System.Collections.IList) collection;
        int i = context.bjop.ehfg;
        var elementReader = ListSerializerBase<T0, object>.ecpe(ref context);
        if (elementReader.IsOptional() && !context.bjop.ehfl.HasValue)
            for (; i < cast.Count; i++)
                elementReader.WriteValue2(reader, cast[i], closingHandler);
        else
            for (; i < cast.Count; i++)
            {
                object item = cast[i];
                // If WriteCore fails at item 2, ehfg saves 2 and that item is retried on the next
                // call. If it succeeds but IsDepthExceeded then holds, ehfg saves 3 so the next
                // call starts after it.
                if (elementReader.WriteCore(reader, in item, closingHandler, ref context))
                {
                    context.bjop.ehfn();
                    if (ValueConverter2.IsDepthExceeded(ref context, reader))
                    {
                        context.bjop.ehfg = i = i + 1;
                        return false;
                    }
                }
                else
                {
                    context.bjop.ehfg = i;
                    return false;
                }
            }

        return true;
    }

    internal override void ApplyListFactory(DelegateFactories value, SerializationContext ancestor)
    {
        // Installs a List<object> factory only when none is set and the target type accepts one.
        // IList accepts it and ArrayList does not.
        if (value.fkpr == null &&
            GetTargetType().IsAssignableFrom(typeof (List<object>)))
            value.fkpr = () => new List<object>();
    }
}
