/*
 * Holds a required source, an optional target and an optional argument list, and GetDataHandle
 * encodes them as a sequence. Static factories convert other objects into wrappers.
 */
using System;

internal sealed partial class ValueWrapper : DocumentHandleBase
{
    private readonly SourceRef source;
    private readonly TargetRef target;
    private readonly ValueList2 arguments;

    public ValueWrapper(SourceRef source, TargetRef target, Argument2[] arguments)
    {
        // A null source throws; target and arguments may be null.
        this.source = source ?? throw new ArgumentNullException(StringTable.Get(1245998826));
        this.target = target;
        ItemList2 list;
        if (arguments != null)
        {
            // Arguments are handed to ItemList2 as base-typed items; a null array leaves arguments
            // null.
            DocumentHandleBase[] items = arguments;
            list = new ItemList2(items);
        }
        else
            list = null;

        this.arguments = list;
    }

    public static ValueWrapper FromObject(object obj)
    {
        // Null maps to null, and an existing wrapper is returned as is rather than copied.
        if (obj == null)
            return null;

        ValueWrapper wrapper = obj as ValueWrapper;
        if (wrapper != null)
            return wrapper;

        return new ValueWrapper(ValueList2.GetInstance(obj));
    }

    public static ValueWrapper FromTypeInfo(ValueSource2 it, bool specification)
    {
        return new ValueWrapper(ValueList2.GetInstance(it, specification));
    }

    public static ValueWrapper FromTypeInfoLoose(ValueSource2 it, bool specification)
    {
        return new ValueWrapper(ValueList2.GetInstanceLoose(it, specification));
    }

    public SourceRef GetSource()
    {
        return source;
    }

    public TargetRef GetTarget()
    {
        return target;
    }

    public TargetRef GetTargetAlias()
    {
        return target;
    }

    public override Asn1Object GetDataHandle()
    {
        // The source comes first; the optional target and arguments are added after it through
        // AddOptional.
        ItemList vector = new ItemList(3);
        vector.Add(source);
        vector.AddOptional(target, arguments);
        return new ItemList2(vector);
    }
}
