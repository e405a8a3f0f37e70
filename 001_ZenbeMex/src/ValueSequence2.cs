/*
 * Binding details for a sequence formed from one enumerable source or two joined ones. Create
 * resolves each source's argument spec, picks a common spec, and keeps the element spec of that
 * result. GetValue reads the sources' current values and wraps them in a lazy UnionEnumerable,
 * whose enumerator walks the first sequence and then the second. The IBindingInfo members report
 * the element spec rather than the sources, and HasValue and IsBound both return false.
 */
using InternalEnumerator = System.Collections.IEnumerator;

using System;
using System.Collections;
using System.Diagnostics;

internal sealed partial class ValueSequence2 : IBindingDetails, IBindingInfo
{
    private readonly BindingSource3 mFirst;
    private readonly BindingSource3 mSecond;
    private readonly ArgumentSpec mElementSpec;
    /// <summary>
    /// Passed on to the enumerator, which allocates a Hashtable only when this is true.
    /// </summary>
    private readonly bool mDistinct;

    private ValueSequence2(BindingSource3 first, BindingSource3 second, ArgumentSpec elementSpec, bool distinct)
    {
        mFirst = first;
        mSecond = second;
        mElementSpec = elementSpec;
        mDistinct = distinct;
    }

    internal static IBindingDetails Create(BindingSource3 first, EvaluationContext context)
    {
        return Create(first, null, context, true);
    }

    internal static IBindingDetails Create(BindingSource3 first, BindingSource3 second, EvaluationContext context)
    {
        return Create(first, second, context, true);
    }

    internal static IBindingDetails CreateUndistinct(BindingSource3 first, BindingSource3 second, EvaluationContext context)
    {
        return Create(first, second, context, false);
    }

    private static IBindingDetails Create(BindingSource3 first, BindingSource3 second, EvaluationContext context, bool distinct)
    {
        // A second source whose type is not IEnumerable cannot be joined, and null signals that.
        if (second != null && !typeof(IEnumerable).IsAssignableFrom(second.GetSourceType()))
            return null;

        ArgumentSpec firstSpec = TypeConverterRegistry.Resolve((ArgumentSpec)first, context);
        ArgumentSpec resultSpec;
        if (second == null)
        {
            resultSpec = firstSpec;
        }
        else
        {
            ArgumentSpec secondSpec = TypeConverterRegistry.Resolve((ArgumentSpec)second, context);
            // If the first spec is compatible with the second, the second is kept; otherwise the
            // reverse check is tried, and if neither passes Create returns null.
            if (TypeCompatibility.IsCompatible(firstSpec, secondSpec))
                resultSpec = secondSpec;
            else if (TypeCompatibility.IsCompatible(secondSpec, firstSpec))
                resultSpec = firstSpec;
            else
                return null;
        }

        ArgumentSpec elementSpec = TypeConverterRegistry.GetElementSpec(resultSpec, context);
        return new ValueSequence2(first, second, elementSpec, distinct);
    }

    object IBindingDetails.GetValue()
    {
        // The values are read on every call, so each result reflects the sources at that moment,
        // and nothing is enumerated until the caller iterates.
        IEnumerable first = (IEnumerable)mFirst.GetValue();
        IEnumerable second = mSecond != null ? (IEnumerable)mSecond.GetValue() : null;
        return new UnionEnumerable(first, second, mDistinct);
    }

    bool IBindingDetails.HasValue()
    {
        return false;
    }

    Type IBindingInfo.GetSourceType()
    {
        return mElementSpec.GetSourceType();
    }

    Type IBindingInfo.GetTargetType()
    {
        return mElementSpec.GetTargetType();
    }

    object IBindingInfo.GetSource()
    {
        return mElementSpec.GetSource();
    }

    object IBindingInfo.GetTarget()
    {
        return mElementSpec.GetTarget();
    }

    bool IBindingInfo.IsBound()
    {
        return false;
    }

    private sealed partial class UnionEnumerable : IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable list1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable list2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool distinct;

        internal UnionEnumerable(IEnumerable list1, IEnumerable list2, bool distinct)
        {
            this.list1 = list1;
            this.list2 = list2;
            this.distinct = distinct;
        }

        #region IEnumerable Members

        public InternalEnumerator GetEnumerator()
        {
            return new UnionEnumerator(this);
        }

        #endregion

        internal sealed partial class UnionEnumerator : InternalEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly UnionEnumerable concat;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private EnumeratorWrapper e1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private EnumeratorWrapper e2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Hashtable used;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool hasE1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private EnumeratorWrapper cur;
            #region IEnumerator Members

            internal UnionEnumerator(UnionEnumerable concat)
            {
                this.concat = concat;
                // The constructor goes through Reset, so a new enumerator and a reset one start
                // from the same state.
                Reset();
            }

            public void Reset()
            {
                this.e1 = new EnumeratorWrapper(concat.list1.GetEnumerator());
                this.e2 = concat.list2 != null ? new EnumeratorWrapper(concat.list2.GetEnumerator()) : null;
                // Reset builds fresh enumerators instead of rewinding the old ones, and always
                // starts from the first sequence.
                this.used = concat.distinct ? new Hashtable() : null;

                this.hasE1 = false;
                this.cur = e1;
            }

            public bool MoveNext()
            {
                // Example: the first sequence yields a and b, and the second yields c. After b the
                // first is exhausted, cur switches to the second, and c is returned. When that
                // sequence ends, cur is no longer the first, so false is returned.
                if (MoveNextCore())
                    return true;

                if ((object)this.cur == this.e1 && e2 != null)
                {
                    cur = e2;
                    return MoveNextCore();
                }
                return false;
            }

            public object Current
            {
                // Reads from whichever wrapper MoveNext last advanced.
                get { return cur.Current(); }
            }
            #endregion
        }
    }
}
