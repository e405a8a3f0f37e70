/*
 * Holds a double value. Static setup, construction and validation are all handed to the invoker
 * from ResourceLoader5, and each call passes that loader's stream, a string key and its arguments.
 * The static constructor makes one such call before any member is used, so the class itself
 * contains no computation.
 */
using System;
using System.IO;

internal sealed class Dimension2
{
    private static readonly Random random;

    private static readonly object syncRoot;

    private readonly double value;

    internal static readonly Dimension2 Primary;

    internal static readonly Dimension2 Secondary;

    internal static readonly Dimension2 Tertiary;

    internal static readonly Dimension2 Quaternary;

    /// <summary>
    /// Construction goes through Initialize, which passes the new instance and its value to the
    /// invoker.
    /// </summary>
    private Dimension2(double value)
    {
        this.Initialize(value);
    }

    static Dimension2()
    {
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetStream();
        invoker.Execute(stream, "U7S!KR@'IA", null);
    }

    /// <summary>
    /// The invoked routine's result is cast to Dimension2, and the cast throws if it returns
    /// another type.
    /// </summary>
    internal static Dimension2 FromValue(double value)
    {
        return (Dimension2)ResourceLoader5.GetInvoker().Evaluate(ResourceLoader5.GetStream(), "Q_'h@R@'I?", new object[] { value });
    }

    internal bool IsValid()
    {
        return (bool)ResourceLoader5.GetInvoker().Evaluate(ResourceLoader5.GetStream(), "&Y>VdR@'I?", new object[] { this });
    }

    private void Initialize(double value)
    {
        ResourceLoader5.GetInvoker().Execute(ResourceLoader5.GetStream(), "9qIuKR@'IL", new object[] { this, value });
    }
}
