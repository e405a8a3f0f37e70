/*
 * Counts the items of a bound enumerable source: either all of them, or only those a compiled
 * predicate accepts. Create compiles the optional predicate once. GetValue reads the source again
 * and recounts on every call, so the result follows changes to the collection. The view exposes no
 * source or target object, reports no value as bound, and types both sides as int.
 */
using System;

namespace ZenbeMex
{
    /// <summary>
    /// List item count.
    /// </summary>
    internal sealed class CollectionCountView : IBindingDetails, IBindingInfo
    {
        private readonly BindingSource3 source;
        private readonly SourceWithItems predicate;

        private CollectionCountView(BindingSource3 source, SourceWithItems predicate)
        {
            this.source = source;
            this.predicate = predicate;
        }

        internal static IBindingDetails Create(BindingSource3 dataSource)
        {
            return Create(dataSource, null);
        }

        /// <summary>
        /// Call with data = null if the count does not depend on a predicate.
        /// </summary>
        internal static IBindingDetails Create(BindingSource3 dataSource, BindingSource3 data)
        {
            // If data is given but cannot be compiled, Create returns null instead of an
            // unfiltered view, so callers must check the result.
            SourceWithItems predicate = null;
            if (data != null)
            {
                predicate = ExpressionCompiler.axkh(data);
                if (predicate == null)
                {
                    return null;
                }
            }

            return new CollectionCountView(dataSource, predicate);
        }

        object IBindingDetails.GetValue()
        {
            // The source value must be enumerable; any other type fails this cast with an
            // InvalidCastException.
            var dataSource = (System.Collections.IEnumerable)source.abnj();

            if (predicate == null)
            {
                // With no predicate, an ICollection reports Count directly, so a three-element
                // list gives 3 without being enumerated; other enumerables are walked below.
                if (dataSource is System.Collections.ICollection col)
                    return col.Count;
            }

            var count = 0;
            foreach (var data in dataSource)
            {
                if (predicate != null)
                {
                    // Each item is passed to the predicate's first item before the predicate's
                    // source is evaluated, and that value must be a bool for the cast to succeed.
                    predicate.GetItems()[0].cdfl(data);
                    if (!(bool)predicate.GetSource().abnj())
                    {
                        continue;
                    }
                }
                count++;
            }

            if (predicate != null)
            {
                // After counting, the predicate's first item is called again with no argument.
                predicate.GetItems()[0].cdfl();
            }

            return count;
        }

        object IBindingInfo.GetSource()
        {
            return null;
        }

        object IBindingInfo.GetTarget()
        {
            return null;
        }

        bool IBindingDetails.HasValue()
        {
            return false;
        }

        bool IBindingInfo.IsBound()
        {
            return false;
        }

        Type IBindingInfo.GetSourceType()
        {
            return typeof(int);
        }

        Type IBindingInfo.GetTargetType()
        {
            return typeof(int);
        }
    }
}
