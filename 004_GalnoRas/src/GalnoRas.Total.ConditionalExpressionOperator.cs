/*
 * Binds a holder whose value must be Boolean. The constructor rejects any holder whose value type
 * is not bool. Resolve stores the holder's current value under the pair's key and returns a
 * default result.
 */
using System;
using System.Collections;

internal sealed class ConditionalExpressionOperator : ScopeBinder
{
    private readonly IObjectHolder condition;

    internal ConditionalExpressionOperator(ObjectPair pair, IObjectHolder holder)
        : base(pair)
    {
        if (holder.GetValueType() != typeof(bool))
        {
            throw new ChartTemplateException("A conditional expression should return a Boolean value.");
        }
        condition = holder;
    }

    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, IDictionary values, TraversalState state)
    {
        bool num = (bool)condition.Object();
        serializer.SetValue(pair.GetKey(), num);
        return default(ScopeBinder.ResolveResult);
    }
}
