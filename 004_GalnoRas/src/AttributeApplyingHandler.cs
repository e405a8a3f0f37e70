/*
 * Decodes a value from the pair through the serializer and, when the result isn't null, passes it
 * to the traversal walker together with the stored condition and the holder's current object; the
 * method reports Handled in every case.
 */
using System.Collections;

internal sealed class AttributeApplyingHandler : ScopeBinder {
    private readonly ConditionExpression condition;
    private readonly IObjectHolder valueHolder;
    internal AttributeApplyingHandler(ObjectPair pair, ConditionExpression condition, IObjectHolder valueHolder) : base(pair) {
        this.condition = condition;
        this.valueHolder = valueHolder;
    }
    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, IDictionary context, TraversalState state) {
        object value = serializer.Decode(pair.__nedb75def63eff59aa5c86c28());
        if (value != null) {
            // A null holder yields null here instead of throwing.
            object holderValue = valueHolder?.Object();
            state.Walker().bglv(value, condition, holderValue);
        }
        return ScopeBinder.ResolveResult.Handled;
    }
}
