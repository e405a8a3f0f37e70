/*
 * Folds a selector lambda over the elements of a collection into either a running sum or that sum
 * divided by the number of non-null results. Create parses the selector and makes two lookup
 * bindings, one for the current item and one for the accumulator, then compiles their addition as
 * the step. For an average it also compiles a division of the accumulator by a count binding.
 * GetValue sets the lambda parameter for each element and feeds each non-null result through the
 * step, then clears the bindings it set. The IBindingInfo members report on the accumulator for a
 * sum and on the division for an average.
 */
using System;
using System.Collections;

/// <summary>
/// Computes the sum or the average of an expression over the items of a collection.
/// </summary>
internal sealed class AggregateExpression : IBindingDetails, IBindingInfo
{
    private readonly BindingSource3 mCollection;
    private readonly SourceWithItems mLambda;
    private readonly LookupBinding mItem;
    private readonly LookupBinding mAccumulator;
    private readonly LookupBinding mCount;
    private readonly BindingSource3 mStep;
    private readonly BindingSource3 mAverage;
    private readonly bool mIsAverage;
    private readonly object mDefaultValue;

    private AggregateExpression(BindingSource3 collection, SourceWithItems lambda, LookupBinding item, LookupBinding accumulator,
        LookupBinding count, BindingSource3 step, BindingSource3 average, bool isAverage, object defaultValue)
    {
        mCollection = collection;
        mLambda = lambda;
        mItem = item;
        mAccumulator = accumulator;
        mCount = count;
        mStep = step;
        mAverage = average;
        mIsAverage = isAverage;
        mDefaultValue = defaultValue;
    }

    /// <summary>
    /// Sum form. It returns null when the selector is not a lambda or the addition cannot be
    /// compiled.
    /// </summary>
    internal static IBindingDetails Create(BindingSource3 collection, BindingSource3 selector, EvaluationContext context)
    {
        return Create(collection, selector, false, context);
    }

    internal static IBindingDetails CreateAverage(BindingSource3 collection, BindingSource3 selector, EvaluationContext context)
    {
        return Create(collection, selector, true, context);
    }

    private static IBindingDetails Create(BindingSource3 collection, BindingSource3 selector, bool isAverage, EvaluationContext context)
    {
        SourceWithItems lambda = ExpressionCompiler.ParseLambda(selector);
        if (lambda == null)
            return null;

        // Item and accumulator both start with the lambda body's type, so the first step adds two
        // values of the selector's result type.
        LookupBinding item = LookupBinding.Create(lambda.GetSource(), null);
        LookupBinding accumulator = LookupBinding.Create(lambda.GetSource(), null);
        BindingSource3 step = Compile(accumulator, item, context, true);
        if (step == null)
            return null;

        // If the addition yields a different type, the accumulator is rebuilt with the step's type
        // so the step's result can be stored back into it. This is allowed only when
        // TypeCompatibility accepts the conversion, and the step is then recompiled against the
        // new accumulator.
        if (step.GetSourceType() != accumulator.GetSourceType())
        {
            if (!TypeCompatibility.CanConvert(accumulator.GetValueTypeCode(), step.GetValueTypeCode()))
                return null;

            accumulator = LookupBinding.Create(step, null);
            step = Compile(accumulator, item, context, true);
            if (step == null)
                return null;
        }

        LookupBinding count = null;
        BindingSource3 average = null;
        object defaultValue;
        if (isAverage)
        {
            // An integral accumulator gets a double count, so the sum is divided by a double
            // rather than an int; any other accumulator type gets an int count.
            count = LookupBinding.Create(TypeCodeConverter.IsIntegral(accumulator.GetValueTypeCode()) ? typeof(double) : typeof(int), null);
            average = Compile(accumulator, count, context, false);
            if (average == null)
                return null;

            // This is the result when no element yields a non-null value. It is typed like the
            // division's result for an average and like the accumulator for a sum.
            defaultValue = ReflectionTypeHelper.GetDefaultValue(average.GetSourceType());
        }
        else
        {
            defaultValue = ReflectionTypeHelper.GetDefaultValue(accumulator.GetSourceType());
        }

        return new AggregateExpression(collection, lambda, item, accumulator, count, step, average, isAverage, defaultValue);
    }

    /// <summary>
    /// A BindingException turns into null, which makes Create return null for an unusable selector
    /// instead of throwing.
    /// </summary>
    private static BindingSource3 Compile(BindingSource3 left, BindingSource3 right, EvaluationContext context, bool isAddition)
    {
        try
        {
            return isAddition ? Evaluator.Add(left, right, context) : Evaluator.Divide(left, right, context);
        }
        catch (BindingException)
        {
            return null;
        }
    }

    object IBindingDetails.GetValue()
    {
        int count = 0;
        object value;
        object result;
        foreach (object element in (IEnumerable)mCollection.GetValue())
        {
            // The lambda's first item is its parameter, so setting it makes the evaluation on the
            // next line compute the selector for this element.
            mLambda.GetItems()[0].SetValue(element);
            value = mLambda.GetSource().GetValue();
            // Null results are skipped and do not count toward the average.
            if (value != null)
            {
                // The first non-null value is converted into the accumulator's type and stored
                // directly; later values pass through mItem and the step. Example: the values 2,
                // null, 5 leave the accumulator at 7 and count at 2.
                if (count++ == 0)
                {
                    value = InvocationHelper.ConvertValue(value, mItem, mAccumulator);
                    mAccumulator.SetValue(value);
                }
                else
                {
                    mItem.SetValue(value);
                    mAccumulator.SetValue(mStep.GetValue());
                }
            }
        }

        // Clearing the parameter and the item means no element stays referenced after evaluation.
        mLambda.GetItems()[0].ClearValue();
        mItem.ClearValue();

        // With nothing counted, an average over a non-nullable type throws, while a sum or a
        // nullable average returns the default value prepared in Create.
        if (count == 0)
        {
            if (mIsAverage && !mAccumulator.IsNullable())
                throw new InvalidOperationException(string.Format(StringTable.Get(1247195608), mAccumulator.GetSourceType()));

            return mDefaultValue;
        }

        if (mIsAverage)
        {
            // The count is boxed to match the binding type chosen in Create, so a count of 2 on a
            // double binding becomes 2.0.
            object countValue = mCount.GetValueTypeCode() == TypeCode.Double ? (object)(double)count : (object)count;
            mCount.SetValue(countValue);
            result = mAverage.GetValue();
            mCount.ClearValue();
        }
        else
        {
            result = mAccumulator.GetValue();
        }

        mAccumulator.ClearValue();
        return result;
    }

    bool IBindingDetails.HasValue()
    {
        return false;
    }

    Type IBindingInfo.GetSourceType()
    {
        return GetResultBinding().GetSourceType();
    }

    Type IBindingInfo.GetTargetType()
    {
        return GetResultBinding().GetTargetType();
    }

    object IBindingInfo.GetSource()
    {
        return GetResultBinding().GetSource();
    }

    object IBindingInfo.GetTarget()
    {
        return GetResultBinding().GetTarget();
    }

    /// <summary>
    /// The accumulator is the result for a sum and the compiled division is the result for an
    /// average.
    /// </summary>
    private ArgumentSpec GetResultBinding()
    {
        if (!mIsAverage)
            return mAccumulator;

        return mAverage;
    }

    bool IBindingInfo.IsBound()
    {
        return false;
    }
}
