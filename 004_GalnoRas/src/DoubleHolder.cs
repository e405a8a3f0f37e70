/*
 * Holds a double behind a private constructor and routes all of its behavior through
 * ResourceLoader5's invoker. Each method packs its arguments into an object array, with the
 * instance first where one is involved, and hands them to Execute or Evaluate along with a key
 * string and the loader's stream.
 */
using System;
using System.IO;

internal sealed class DoubleHolder
{
    internal static readonly DoubleHolder FirstInstance;
    internal static readonly DoubleHolder SecondInstance;
    internal static readonly DoubleHolder ThirdInstance;

    private static readonly Random _random;
    private static readonly object _syncRoot;
    private readonly double _value;

    private DoubleHolder(double value)
    {
        Initialize(value);
    }

    /// <summary>
    /// The static constructor runs a keyed Execute call with no arguments before any member of the
    /// class is used.
    /// </summary>
    static DoubleHolder()
    {
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetStream();
        invoker.Execute(stream, "AtP]eR@'Ih", null);
    }

    internal bool IsActive()
    {
        object[] arguments = new object[] { this };
        return (bool)ResourceLoader5.GetInvoker().Evaluate(ResourceLoader5.GetStream(), "*1rjpR@'Im", arguments);
    }

    internal static DoubleHolder Create(double value)
    {
        object[] arguments = new object[] { value };
        return (DoubleHolder)ResourceLoader5.GetInvoker().Evaluate(ResourceLoader5.GetStream(), "4eJ@<R@'In", arguments);
    }

    private void Initialize(double value)
    {
        object[] arguments = new object[] { this, value };
        ResourceLoader5.GetInvoker().Execute(ResourceLoader5.GetStream(), "#bR`\\R@'Ih", arguments);
    }
}
