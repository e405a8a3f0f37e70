/*
 * Represents a CSS number backed by a double, with shared instances for zero, one and half. The
 * static constructor, instance constructor, validity check and factory each hand their work to
 * ResourceLoader5's invoker, passing its code stream, a key string and an argument array.
 */
using System;

internal sealed class CssNumber
{
    internal static readonly CssNumber Zero;
    internal static readonly CssNumber One;
    internal static readonly CssNumber Half;
    private static readonly Random random;
    private static readonly object syncRoot;
    private readonly double value;

    private CssNumber(double value)
    {
        Initialize(value);
    }

    static CssNumber()
    {
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "lCX]?R@'K&", null);
    }

    internal bool IsValid()
    {
        // For instance calls the current object goes first in the argument array, followed by any
        // parameters.
        object[] args = new object[1];
        args[0] = this;
        // The invoker's object result is cast to bool, so it must return a boxed boolean for this
        // call.
        return (bool)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetCodeStream(), "@%X'_R@'K&", args);
    }

    internal static CssNumber FromDouble(double number)
    {
        object[] args = new object[1];
        args[0] = number;
        return (CssNumber)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetCodeStream(), "JY/R+R@'K,", args);
    }

    private void Initialize(double number)
    {
        object[] args = new object[2];
        args[0] = this;
        // The double to store goes second, after the instance it belongs to.
        args[1] = number;
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "N1Z`6R@'K&", args);
    }
}
