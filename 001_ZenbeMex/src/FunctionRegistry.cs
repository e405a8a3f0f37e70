/*
 * Turns a named function called on a collection binding into a binding that implements that
 * function. Only the Transform overload with an argument array does any work. It wraps the source
 * with SortableWrapper, checks that the source type is enumerable, and then picks a name table by
 * argument count: none or one. Each table compares the name by ordinal value and calls the
 * matching factory. An unknown name, a non-collection source, or two or more arguments gives null.
 * The other rewriter members return null for every input.
 */
using System;
using System.Collections;

/// <summary>
/// Maps collection function names to their bound implementations.
/// </summary>
internal sealed class FunctionRegistry : ITokenRewriter
{
    private FunctionRegistry()
    {
    }

    /// <summary>
    /// Each name is read from the string table once, at type initialization, and interned; lookups
    /// still compare by ordinal value, so matching is case-sensitive. B, F, J, K, L, M, R and S
    /// appear in both tables, G only in the one without an argument, and every other name only in
    /// the one-argument table.
    /// </summary>
    private static readonly string FunctionA = StringInterning.Intern(StringTable.GetString(1247195530));
    private static readonly string FunctionB = StringInterning.Intern(StringTable.GetString(1247195520));
    private static readonly string FunctionC = StringInterning.Intern(StringTable.GetString(1247195518));
    private static readonly string FunctionD = StringInterning.Intern(StringTable.GetString(1247195496));
    private static readonly string FunctionE = StringInterning.Intern(StringTable.GetString(1247195483));
    private static readonly string FunctionF = StringInterning.Intern(StringTable.GetString(1247195476));
    private static readonly string FunctionG = StringInterning.Intern(StringTable.GetString(1247195456));
    private static readonly string FunctionH = StringInterning.Intern(StringTable.GetString(1247195441));
    private static readonly string FunctionI = StringInterning.Intern(StringTable.GetString(1247195425));
    private static readonly string FunctionJ = StringInterning.Intern(StringTable.GetString(1247195400));
    private static readonly string FunctionK = StringInterning.Intern(StringTable.GetString(1247195396));
    private static readonly string FunctionL = StringInterning.Intern(StringTable.GetString(1247195375));
    private static readonly string FunctionM = StringInterning.Intern(StringTable.GetString(1247195364));
    private static readonly string FunctionN = StringInterning.Intern(StringTable.GetString(1247195336));
    private static readonly string FunctionO = StringInterning.Intern(StringTable.GetString(1247195334));
    private static readonly string FunctionP = StringInterning.Intern(StringTable.GetString(1247195324));
    private static readonly string FunctionQ = StringInterning.Intern(StringTable.GetString(1247195311));
    private static readonly string FunctionR = StringInterning.Intern(StringTable.GetString(1247195294));
    private static readonly string FunctionS = StringInterning.Intern(StringTable.GetString(1247195273));
    private static readonly string FunctionT = StringInterning.Intern(StringTable.GetString(1247195251));
    private static readonly string FunctionU = StringInterning.Intern(StringTable.GetString(1247195240));
    private static readonly string FunctionV = StringInterning.Intern(StringTable.GetString(1247195224));
    private static readonly string FunctionW = StringInterning.Intern(StringTable.GetString(1247195222));
    private static readonly string FunctionX = StringInterning.Intern(StringTable.GetString(1247195203));
    private static readonly string FunctionY = StringInterning.Intern(StringTable.GetString(1247195187));
    private static readonly string FunctionZ = StringInterning.Intern(StringTable.GetString(1247195183));

    /// <summary>
    /// This single shared instance is the way to get the rewriter, since the constructor is
    /// private.
    /// </summary>
    internal static readonly ITokenRewriter Instance = new FunctionRegistry();

    /// <summary>
    /// The source is cast to BindingSource3 and the arguments to BindingSource3[]. Any other
    /// runtime type makes the cast throw InvalidCastException rather than return null. The source
    /// is wrapped before CreateFunction runs, so the enumerable check looks at the wrapped source.
    /// </summary>
    IBindingDetails ITokenRewriter.Transform(IBindingDetails source, string name, IBindingDetails[] arguments, EvaluationContext context)
    {
        return CreateFunction(SortableWrapper.Wrap((BindingSource3)source, context), name, (BindingSource3[])arguments, context);
    }

    private static IBindingDetails CreateFunction(BindingSource3 source, string name, BindingSource3[] arguments, EvaluationContext context)
    {
        // A source whose type is not enumerable returns null before the name is looked up.
        if (!typeof(IEnumerable).IsAssignableFrom(source.GetSourceType()))
            return null;

        // For example, a call with no argument goes to CreateUnary, one argument goes to
        // CreateBinary, and a call with two arguments returns null whatever its name.
        switch (arguments.Length)
        {
            case 0:
                return CreateUnary(source, name, context);
            case 1:
                return CreateBinary(source, name, arguments[0], context);
            default:
                return null;
        }
    }

    /// <summary>
    /// These are the forms that take no argument. The checks run in order and the first match
    /// returns. FunctionF here reaches the argument-free CollectionCountView overload, and the
    /// ElementOperators factories receive only the source and the context.
    /// </summary>
    private static IBindingDetails CreateUnary(BindingSource3 source, string name, EvaluationContext context)
    {
        if (string.Equals(name, FunctionB, StringComparison.Ordinal))
            return PredicateFilter.Create(source);
        if (string.Equals(name, FunctionF, StringComparison.Ordinal))
            return CollectionCountView.Create(source);
        // FunctionG is accepted only here; CreateBinary has no case for it, so a one-argument call
        // with this name returns null.
        if (string.Equals(name, FunctionG, StringComparison.Ordinal))
            return ValueSequence2.Create(source, context);
        if (string.Equals(name, FunctionJ, StringComparison.Ordinal))
            return ElementOperators.Create1(source, context);
        if (string.Equals(name, FunctionK, StringComparison.Ordinal))
            return ElementOperators.Create2(source, context);
        if (string.Equals(name, FunctionL, StringComparison.Ordinal))
            return ElementOperators.Create3(source, context);
        if (string.Equals(name, FunctionM, StringComparison.Ordinal))
            return ElementOperators.Create4(source, context);
        if (string.Equals(name, FunctionR, StringComparison.Ordinal))
            return ElementOperators.Create5(source, context);
        if (string.Equals(name, FunctionS, StringComparison.Ordinal))
            return ElementOperators.Create6(source, context);
        return null;
    }

    /// <summary>
    /// These are the forms that take one argument. The argument is passed as it came, except for D
    /// and Y, which wrap it with SortableWrapper and the context just as the source was wrapped.
    /// </summary>
    private static IBindingDetails CreateBinary(BindingSource3 source, string name, BindingSource3 argument, EvaluationContext context)
    {
        if (string.Equals(name, FunctionA, StringComparison.Ordinal))
            return PredicateFilter.Create(source, argument);
        // This is the same name as the argument-free filter, but with an argument it builds the
        // inverted filter instead.
        if (string.Equals(name, FunctionB, StringComparison.Ordinal))
            return PredicateFilter.CreateInverted(source, argument);
        // The average here and the aggregate at FunctionV are both built through
        // AggregateExpression with the context.
        if (string.Equals(name, FunctionC, StringComparison.Ordinal))
            return AggregateExpression.CreateAverage(source, argument, context);
        if (string.Equals(name, FunctionD, StringComparison.Ordinal))
            return ValueSequence2.CreateUndistinct(source, SortableWrapper.Wrap(argument, context), context);
        if (string.Equals(name, FunctionE, StringComparison.Ordinal))
            return ContainsCondition.Create(source, argument);
        if (string.Equals(name, FunctionF, StringComparison.Ordinal))
            return CollectionCountView.Create(source, argument);
        if (string.Equals(name, FunctionH, StringComparison.Ordinal))
            return ElementOperators.Create7(source, argument, context);
        if (string.Equals(name, FunctionI, StringComparison.Ordinal))
            return ElementOperators.Create8(source, argument, context);
        if (string.Equals(name, FunctionJ, StringComparison.Ordinal))
            return ElementOperators.Create1(source, argument, context);
        if (string.Equals(name, FunctionK, StringComparison.Ordinal))
            return ElementOperators.Create2(source, argument, context);
        if (string.Equals(name, FunctionL, StringComparison.Ordinal))
            return ElementOperators.Create3(source, argument, context);
        if (string.Equals(name, FunctionM, StringComparison.Ordinal))
            return ElementOperators.Create4(source, argument, context);
        // N and O select the maximum and the minimum through MinMaxSelector. Unlike most factories
        // in this table, they take no context.
        if (string.Equals(name, FunctionN, StringComparison.Ordinal))
            return MinMaxSelector.Maximum(source, argument);
        if (string.Equals(name, FunctionO, StringComparison.Ordinal))
            return MinMaxSelector.Minimum(source, argument);
        if (string.Equals(name, FunctionP, StringComparison.Ordinal))
            return RangeOperators.Create1(source, argument, context);
        if (string.Equals(name, FunctionQ, StringComparison.Ordinal))
            return RangeOperators.Create2(source, argument, context);
        if (string.Equals(name, FunctionR, StringComparison.Ordinal))
            return ElementOperators.Create5(source, argument, context);
        if (string.Equals(name, FunctionS, StringComparison.Ordinal))
            return ElementOperators.Create6(source, argument, context);
        if (string.Equals(name, FunctionT, StringComparison.Ordinal))
            return ValueOperators.Create3(source, argument, context);
        if (string.Equals(name, FunctionU, StringComparison.Ordinal))
            return ValueOperators.Create4(source, argument, context);
        if (string.Equals(name, FunctionV, StringComparison.Ordinal))
            return AggregateExpression.Create(source, argument, context);
        if (string.Equals(name, FunctionW, StringComparison.Ordinal))
            return ValueOperators.Create1(source, argument, context);
        if (string.Equals(name, FunctionX, StringComparison.Ordinal))
            return ValueOperators.Create2(source, argument, context);
        if (string.Equals(name, FunctionY, StringComparison.Ordinal))
            return ValueSequence2.Create(source, SortableWrapper.Wrap(argument, context), context);
        if (string.Equals(name, FunctionZ, StringComparison.Ordinal))
            return ValueOperators.Create5(source, argument, context);
        // An unrecognized name gives null, the same as an unsupported argument count.
        return null;
    }

    /// <summary>
    /// This overload and the three below do no rewriting; each returns null for every input.
    /// </summary>
    IBindingDetails ITokenRewriter.Transform(IBindingDetails source, string name, EvaluationContext context)
    {
        return null;
    }

    IBindingInfo ITokenRewriter.Transform(IBindingInfo source, EvaluationContext context)
    {
        return null;
    }

    IBindingInfo ITokenRewriter.Retarget(IBindingInfo source, EvaluationContext context)
    {
        return null;
    }

    IBindingInfo ITokenRewriter.Resolve(IBindingInfo source, EvaluationContext context)
    {
        return null;
    }
}
