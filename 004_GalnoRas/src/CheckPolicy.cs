/*
 * Holds a threshold-based check policy whose work is all done through ResourceLoader5's invoker.
 * Each member passes that invoker a resource stream, a string key and an argument array, and casts
 * any result it returns. The static constructor makes one such call with no arguments before any
 * member can be used.
 */
using System;

internal sealed class CheckPolicy
{
    internal static CheckPolicy CheckAlways;

    internal static CheckPolicy ChecheckOneOutOfThree;

    internal static CheckPolicy Default;

    private static readonly Random Random;

    private static readonly object Lock;

    private readonly double _threshold;

    /// <summary>
    /// The private constructor hands the new instance and its threshold to Initialize, which passes
    /// both to the invoker.
    /// </summary>
    private CheckPolicy(double threshold)
    {
        Initialize(threshold);
    }

    static CheckPolicy()
    {
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "AtGWdR@'I*", null);
    }

    internal bool PassesCheck()
    {
        object[] arguments = new object[1];
        arguments[0] = this;
        // The returned object is unboxed to bool, so a result of any other type throws
        // InvalidCastException.
        return (bool)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "*1idoR@'I'", arguments);
    }

    internal static CheckPolicy FromThreshold(double threshold)
    {
        object[] arguments = new object[1];
        arguments[0] = threshold;
        // Instances can only be made through this factory, since the constructor is private; the
        // invoker's result is cast to CheckPolicy.
        return (CheckPolicy)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "4eA:;R@'I(", arguments);
    }

    private void Initialize(double threshold)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = threshold;
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "oU_\\HR@'I*", arguments);
    }
}
