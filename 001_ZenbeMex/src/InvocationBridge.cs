/*
 * Every member forwards its call through RuntimeBridge. It packs its arguments into an object
 * array, with the instance itself first for instance members, and hands that array with a fixed
 * string key and dmlr() to the object returned by dmlt(). Each result is cast back to the declared
 * return type.
 */
using System.Collections.Generic;

internal sealed class InvocationBridge : mov
{
    internal static InvocationBridge Create(System.Collections.Generic.List<string> names, string first, string second)
    {
        object[] args = new object[3];
        args[0] = names;
        args[1] = first;
        args[2] = second;
        // The result is cast to InvocationBridge, so any other non-null type throws
        // InvalidCastException.
        return (InvocationBridge)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "oRqpOK7\\Zu", args);
    }

    internal override bool IsValid()
    {
        object[] args = new object[1];
        args[0] = this;
        // Unboxing the result to bool throws NullReferenceException if the call returns null, and
        // InvalidCastException for any other type.
        return (bool)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "/;/_1K7\\[!", args);
    }

    internal override bool IsCompatible(SectionOptionsId options)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = options;
        return (bool)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "-\\d>.K7\\Xo", args);
    }

    internal override bool IsReadOnly()
    {
        object[] args = new object[1];
        args[0] = this;
        return (bool)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "jbAJBK7\\[4", args);
    }

    private static bool IsSupported(string name)
    {
        object[] args = new object[1];
        args[0] = name;
        return (bool)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "gkLN9K7\\Xr", args);
    }

    private static void ResolvePair(ref string first, ref string second, string third, string fourth)
    {
        object[] args = new object[4];
        args[0] = first;
        args[1] = second;
        args[2] = third;
        args[3] = fourth;
        // The array doubles as in/out storage: eadd may replace its first two slots.
        try
        {
            RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "oRqpOK7\\Zt", args);
        }
        finally
        {
            // Runs in finally, so the ref parameters receive whatever is in the array even when
            // the call throws.
            first = (string)args[0];
            second = (string)args[1];
        }
    }
}
