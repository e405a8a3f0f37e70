/*
 * Collects up to four arguments while the base object reader parses an object, then builds the
 * result by passing them to a resolver callback. BeginObject creates an ArgumentBag, fills each
 * slot from its parameter's default value and stores the bag in the sink state. ReadValue then
 * reads each incoming parameter into the slot that matches its index. CreateInstance takes the
 * resolver from the primary target and invokes it with all four slots. BeginObject must run first,
 * since the other two cast the sink state back to the bag.
 */
using System;

internal sealed class ArgumentBinder<T0, T1, T2, T3, T4> : JsonObjectReaderBase<T0>
{
    public ArgumentBinder()
    {
    }

    protected override object CreateInstance(ref ParseState state)
    {
        // Slots that were never read keep the defaults set in BeginObject, so a missing argument
        // reaches the resolver as its default.
        CallState.Resolver<T0, T1, T2, T3, T4> resolver = (CallState.Resolver<T0, T1, T2, T3, T4>)state.PrimaryTarget.GetCallback();
        ArgumentBag<T1, T2, T3, T4> bag = (ArgumentBag<T1, T2, T3, T4>)state.Sink.State;
        return resolver.Invoke(bag.Arg1, bag.Arg2, bag.Arg3, bag.Arg4);
    }

    protected override bool ReadValue(ref CursorState cursor, ref Reader2 reader, ParameterBinding parameter)
    {
        ArgumentBag<T1, T2, T3, T4> bag = (ArgumentBag<T1, T2, T3, T4>)cursor.current.Sink.State;
        int currentArgIndex = parameter.GetIndex();
        switch (currentArgIndex)
        {
            case 0:
                return ReadArgument<T1>(ref cursor, ref reader, parameter, out bag.Arg1);
            case 1:
                return ReadArgument<T2>(ref cursor, ref reader, parameter, out bag.Arg2);

            case 2:
                return ReadArgument<T3>(ref cursor, ref reader, parameter, out bag.Arg3);

            case 3:
                return ReadArgument<T4>(ref cursor, ref reader, parameter, out bag.Arg4);

            // Indexes 0 to 3 map to Arg1 to Arg4; any other index is rejected here, while
            // BeginObject simply skips it.
            default:
                throw new InvalidOperationException();
        }
    }

    private static bool ReadArgument<TArg>(ref CursorState cursor, ref Reader2 reader, ParameterBinding parameter, out TArg arg)
    {
        TypedArgument<TArg> typedArg = (TypedArgument<TArg>)parameter;

        TArg argValue;
        bool skipArg;
        bool readRes = typedArg.GetReader().TryRead(ref reader, typedArg.GetDeclaredType(), typedArg.GetConverter(), ref cursor, out argValue, out skipArg);

        // A successful read that yields null is replaced by the default when the parameter is
        // visible. Otherwise, for a non-nullable parameter whose converter is required, a missing
        // argument is reported at the primary target's location, and null is still stored.
        if (readRes && argValue == null)
        {
            if (typedArg.IsVisible())
                argValue = typedArg.GetDefaultValue();
            else if (!typedArg.IsNullable() && typedArg.GetConverter().IsRequired())
                Diagnostics2.ReportMissingArgument(typedArg.GetName(), cursor.current.PrimaryTarget.Location);
        }

        arg = argValue;
        return readRes;
    }

    protected override void BeginObject(ref CursorState cursor, SerializationContext context)
    {
        CallState callState = cursor.current.PrimaryTarget;
        ArgumentBag<T1, T2, T3, T4> bag = new ArgumentBag<T1, T2, T3, T4>();
        ItemList<ParameterBinding> parameters = callState.Parameters;
        for (int i = 0; i < parameters.GetCount(); i++)
        {
            ParameterBinding parameter = parameters[i];
            switch (parameter.GetIndex())
            {
                case 0:
                    bag.Arg1 = ((TypedArgument<T1>)parameter).GetDefaultValue();
                    break;
                case 1:
                    bag.Arg2 = ((TypedArgument<T2>)parameter).GetDefaultValue();
                    break;
                case 2:
                    bag.Arg3 = ((TypedArgument<T3>)parameter).GetDefaultValue();
                    break;
                case 3:
                    bag.Arg4 = ((TypedArgument<T4>)parameter).GetDefaultValue();
                    break;
            }
        }
        cursor.current.Sink.State = bag;
    }
}
