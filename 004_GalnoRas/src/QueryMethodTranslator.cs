/*
 * Maps LINQ-style method calls on a collection node to query objects. The call arrives through
 * MapWithArray, where the source is wrapped as an enumerable and the call is dispatched on its
 * argument count to one of two overloads. Each overload matches the method name to a factory call.
 * Every path that matches nothing returns null, and the other four interface members always return
 * null.
 */
using System;

internal sealed class QueryMethodTranslator : IRecordMapper
{
    /// <summary>
    /// These fields are the method names compared against. string.Equals compares ordinally and is
    /// case-sensitive, so "count" matches nothing.
    /// </summary>
    private static readonly string AllName = TextHelper.Identity("All");

    private static readonly string AnyName = TextHelper.Identity("Any");

    private static readonly string AverageName = TextHelper.Identity("Average");

    private static readonly string ConcatName = TextHelper.Identity("Concat");

    private static readonly string ContainsName = TextHelper.Identity("Contains");

    private static readonly string CountName = TextHelper.Identity("Count");

    private static readonly string DistinctName = TextHelper.Identity("Distinct");

    private static readonly string FirstName = TextHelper.Identity("First");

    private static readonly string FirstOrDefaultName = TextHelper.Identity("FirstOrDefault");

    private static readonly string LastName = TextHelper.Identity("Last");

    private static readonly string LastOrDefaultName = TextHelper.Identity("LastOrDefault");

    private static readonly string MaxName = TextHelper.Identity("Max");

    private static readonly string MinName = TextHelper.Identity("Min");

    private static readonly string SelectName = TextHelper.Identity("Select");

    private static readonly string SelectManyName = TextHelper.Identity("SelectMany");

    private static readonly string SingleName = TextHelper.Identity("Single");

    private static readonly string SingleOrDefaultName = TextHelper.Identity("SingleOrDefault");

    private static readonly string SkipName = TextHelper.Identity("Skip");

    private static readonly string SkipWhileName = TextHelper.Identity("SkipWhile");

    private static readonly string SumName = TextHelper.Identity("Sum");

    private static readonly string TakeName = TextHelper.Identity("Take");

    private static readonly string TakeWhileName = TextHelper.Identity("TakeWhile");

    private static readonly string UnionName = TextHelper.Identity("Union");

    private static readonly string WhereName = TextHelper.Identity("Where");

    /// <summary>
    /// The class has no instance fields, so one shared instance serves every caller.
    /// </summary>
    internal static readonly IRecordMapper Instance = new QueryMethodTranslator();

    IObjectHolder IRecordMapper.MapWithArray(IObjectHolder source, string methodName, IObjectHolder[] arguments, IPropertyContainer context)
    {
        // The cast to ResolvableNode[] needs the runtime array type to be ResolvableNode[] or
        // derived. An IObjectHolder[] that merely holds such elements throws InvalidCastException.
        // The source is wrapped before its result type is checked.
        return Translate(EnumerableWrapper2.Wrap((ResolvableNode)source, context), methodName, (ResolvableNode[])arguments, context);
    }

    private static IObjectHolder Translate(ResolvableNode source, string methodName, ResolvableNode[] arguments, IPropertyContainer context)
    {
        // A source whose result type is not IEnumerable is not translated, and null is returned.
        if (!typeof(System.Collections.IEnumerable).IsAssignableFrom(source.GetResultType()))
        {
            return null;
        }

        // Only zero or one argument is handled; a call with two arguments returns null.
        switch (arguments.Length)
        {
            case 0:
                return Translate(source, methodName, context);
            case 1:
                return Translate(source, methodName, arguments[0], context);
        }

        return null;
    }

    /// <summary>
    /// Handles calls without arguments: Any, Count, Distinct and the First, Last and Single
    /// families. A name such as Where, which needs an argument, falls through to null.
    /// </summary>
    private static IObjectHolder Translate(ResolvableNode source, string methodName, IPropertyContainer context)
    {
        if (string.Equals(methodName, AnyName))
        {
            // Any with no predicate becomes a default condition on the source.
            return FilterCondition.CreateDefault(source);
        }

        if (string.Equals(methodName, CountName))
        {
            // Count without a predicate counts the whole source.
            return FilteredCollection.Create(source);
        }

        if (string.Equals(methodName, DistinctName))
        {
            return MergedSequence.CreateFrom(source, context);
        }

        if (string.Equals(methodName, FirstName))
        {
            return ListBinding.CreateFirst(source, context);
        }

        if (string.Equals(methodName, FirstOrDefaultName))
        {
            return ListBinding.CreateFirstOrDefault(source, context);
        }

        if (string.Equals(methodName, LastName))
        {
            return ListBinding.CreateLast(source, context);
        }

        if (string.Equals(methodName, LastOrDefaultName))
        {
            return ListBinding.CreateLastOrDefault(source, context);
        }

        if (string.Equals(methodName, SingleName))
        {
            return ListBinding.CreateSingle(source, context);
        }

        if (string.Equals(methodName, SingleOrDefaultName))
        {
            return ListBinding.CreateSingleOrDefault(source, context);
        }

        return null;
    }

    /// <summary>
    /// Handles calls with one argument. Distinct has no case here, so Distinct with a comparer
    /// returns null. For Concat and Union the argument is a second sequence, so it is wrapped like
    /// the source. Every other argument is passed on unchanged.
    /// </summary>
    private static IObjectHolder Translate(ResolvableNode source, string methodName, ResolvableNode argument, IPropertyContainer context)
    {
        if (string.Equals(methodName, AllName))
        {
            // All is built as a negated condition over the predicate, while Any with a predicate
            // uses the positive form.
            return FilterCondition.CreateNegated(source, argument);
        }

        if (string.Equals(methodName, AnyName))
        {
            return FilterCondition.CreatePositive(source, argument);
        }

        if (string.Equals(methodName, AverageName))
        {
            // Average uses the checked factory. Sum, further down, uses CreateAverage from the
            // same aggregator.
            return AverageAggregator.CreateCheckedAverage(source, argument, context);
        }

        if (string.Equals(methodName, ConcatName))
        {
            return MergedSequence.CreateSingle(source, EnumerableWrapper2.Wrap(argument, context), context);
        }

        if (string.Equals(methodName, ContainsName))
        {
            return MembershipPredicate.Create(source, argument);
        }

        if (string.Equals(methodName, CountName))
        {
            return FilteredCollection.Create(source, argument);
        }

        if (string.Equals(methodName, FirstName))
        {
            return ListBinding.CreateFirst(source, argument, context);
        }

        if (string.Equals(methodName, FirstOrDefaultName))
        {
            return ListBinding.CreateFirstOrDefault(source, argument, context);
        }

        if (string.Equals(methodName, LastName))
        {
            return ListBinding.CreateLast(source, argument, context);
        }

        if (string.Equals(methodName, LastOrDefaultName))
        {
            return ListBinding.CreateLastOrDefault(source, argument, context);
        }

        if (string.Equals(methodName, MaxName))
        {
            return MinMaxAggregate.Max(source, argument);
        }

        if (string.Equals(methodName, MinName))
        {
            return MinMaxAggregate.Min(source, argument);
        }

        if (string.Equals(methodName, SelectName))
        {
            // Select maps to the forward converting collection and SelectMany to the reverse one.
            return ConvertingCollection.CreateForward(source, argument, context);
        }

        if (string.Equals(methodName, SelectManyName))
        {
            return ConvertingCollection.CreateReverse(source, argument, context);
        }

        if (string.Equals(methodName, SingleName))
        {
            return ListBinding.CreateSingle(source, argument, context);
        }

        if (string.Equals(methodName, SingleOrDefaultName))
        {
            return ListBinding.CreateSingleOrDefault(source, argument, context);
        }

        if (string.Equals(methodName, SkipName))
        {
            // Skip and Take pass the argument on as a count, while SkipWhile and TakeWhile pass it
            // on as a predicate. All four go through the same argument slot.
            return SequenceOperators.CreateSkip(source, argument, context);
        }

        if (string.Equals(methodName, SkipWhileName))
        {
            return SequenceOperators.CreateSkipWhile(source, argument, context);
        }

        if (string.Equals(methodName, SumName))
        {
            return AverageAggregator.CreateAverage(source, argument, context);
        }

        if (string.Equals(methodName, TakeName))
        {
            return SequenceOperators.CreateTake(source, argument, context);
        }

        if (string.Equals(methodName, TakeWhileName))
        {
            return SequenceOperators.CreateTakeWhile(source, argument, context);
        }

        if (string.Equals(methodName, UnionName))
        {
            return MergedSequence.CreateJoined(source, EnumerableWrapper2.Wrap(argument, context), context);
        }

        if (string.Equals(methodName, WhereName))
        {
            return SequenceOperators.CreateWhere(source, argument, context);
        }

        // An unlisted name such as OrderBy returns null.
        return null;
    }

    /// <summary>
    /// This member and the three MapRecord members below do no translation and always return null.
    /// </summary>
    IObjectHolder IRecordMapper.MapWithContainer(IObjectHolder source, string methodName, IPropertyContainer context)
    {
        return null;
    }

    ExpressionTarget IRecordMapper.MapRecord(ExpressionTarget target, IPropertyContainer context)
    {
        return null;
    }

    ExpressionTarget IRecordMapper.MapRecordAlternate(ExpressionTarget target, IPropertyContainer context)
    {
        return null;
    }

    ExpressionTarget IRecordMapper.MapRecordSecondary(ExpressionTarget target, IPropertyContainer context)
    {
        return null;
    }
}
