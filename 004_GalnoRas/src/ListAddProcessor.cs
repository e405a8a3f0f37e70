/*
 * Appends a copy of the current object pair to the traversal state's pending list, sets the
 * options' modified flag, and returns a default, empty result.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ListAddProcessor : ScopeBinder
{
    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, IDictionary values, TraversalState state)
    {
        state.PendingItems().AddLast(new ObjectPair(pair));
        state.Options().SetModified(true);
        return default(ScopeBinder.ResolveResult);
    }
}
