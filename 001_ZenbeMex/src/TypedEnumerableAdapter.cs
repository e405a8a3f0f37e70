/*
 * Exposes a data node's enumerable value as a typed value whose type information describes its
 * items. CreateCore finds a unary index in the expression and resolves the item type from its
 * header, the nested item type when flattening; if either lookup fails it returns null. GetValue
 * wraps the node's current value in EnumerableWrapper. That wrapper hands out a SingleCursor,
 * which yields each element, or a NestedCursor, which walks each element as an inner enumerable.
 * When the outer enumerator runs out, the index's first entry is released.
 */
using System;
using System.Collections;
using System.Diagnostics;

#pragma warning disable 1591

internal sealed partial class TypedEnumerableAdapter : ITypedValue, ITypeInfo
{
    private readonly IDataNode mSource;
    private readonly PackageIndex mIndex;
    private readonly Argument2 mItemType;
    /// <summary>
    /// True only when built through CreateEach; it selects both the nested item type and
    /// NestedCursor.
    /// </summary>
    private readonly bool mFlatten;

    private TypedEnumerableAdapter(IDataNode source, PackageIndex index, Argument2 itemType, bool flatten)
    {
        mSource = source;
        mIndex = index;
        mItemType = itemType;
        mFlatten = flatten;
    }

    internal static ITypedValue Create(IDataNode source, IDataNode expression, ISettingsSource settings)
    {
        return CreateCore(source, expression, settings, false);
    }

    internal static ITypedValue CreateEach(IDataNode source, IDataNode expression, ISettingsSource settings)
    {
        return CreateCore(source, expression, settings, true);
    }

    private static ITypedValue CreateCore(IDataNode source, IDataNode expression, ISettingsSource settings, bool flatten)
    {
        PackageIndex index = SortKeyResolver.FindUnary(expression);
        // A missing index makes the adapter unavailable rather than throwing.
        if (index == null)
            return null;

        // When flattening, the elements are themselves enumerables, so the type of their items is
        // resolved.
        Argument2 itemType = flatten
            ? TypeConverters.ResolveNestedItemType((Argument2)index.GetHeader(), settings)
            : TypeConverters.ResolveItemType((Argument2)index.GetHeader(), settings);
        if (itemType == null)
            return null;

        return new TypedEnumerableAdapter(source, index, itemType, flatten);
    }

    object ITypedValue.GetValue()
    {
        // Wraps the node's value at call time; a non-null value that is not IEnumerable makes the
        // cast throw InvalidCastException.
        return new EnumerableWrapper((IEnumerable)mSource.GetValue(), mIndex, mFlatten);
    }

    bool ITypedValue.HasValue()
    {
        // Reports false for every instance, whatever the source holds.
        return false;
    }

    Type ITypeInfo.GetType()
    {
        // Type information is passed through to the item type, so it describes the elements, not
        // the enumerable.
        return mItemType.GetType();
    }

    Type ITypeInfo.GetBaseType()
    {
        return mItemType.GetBaseType();
    }

    object ITypeInfo.GetDefault()
    {
        return mItemType.GetDefault();
    }

    object ITypeInfo.GetBoxed()
    {
        return mItemType.GetBoxed();
    }

    bool ITypeInfo.IsNullable()
    {
        return false;
    }

    private sealed partial class EnumerableWrapper : IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable mSource;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PackageIndex mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool mFlatten;

        internal EnumerableWrapper(IEnumerable source, PackageIndex index, bool flatten)
        {
            mSource = source;
            mIndex = index;
            mFlatten = flatten;
        }

        public IEnumerator GetEnumerator()
        {
            // Without flattening each outer element is yielded; with it, the items inside each
            // element are.
            if (!mFlatten)
                return CursorBase.CreateSingle(this);

            return CursorBase.CreateNested(this);
        }

        internal abstract partial class CursorBase : IEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly EnumerableWrapper mOwner;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private EnumeratorWrapper mEnumerator;

            public abstract object Current { get; }

            protected CursorBase(EnumerableWrapper owner)
            {
                mOwner = owner;
                // Reset is virtual, so a subclass's override runs here before that subclass's
                // constructor body.
                Reset();
            }

            public virtual bool MoveNext()
            {
                if (mEnumerator.MoveNext())
                    return true;

                // Runs on every MoveNext that finds no more items, including repeated calls after
                // the end.
                mOwner.mIndex.GetEntries()[0].Release();
                return false;
            }

            public virtual void Reset()
            {
                // A new enumerator is taken from the source instead of resetting the old one, so a
                // restart does not rely on the enumerator's own Reset.
                mEnumerator = new EnumeratorWrapper(mOwner.mSource.GetEnumerator());
            }

            internal sealed class SingleCursor : CursorBase, IEnumerator
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private object mCurrent;

                internal SingleCursor(EnumerableWrapper owner) : base(owner)
                {
                }

                public override bool MoveNext()
                {
                    bool hasNext = base.MoveNext();
                    // Current is captured when the cursor moves and is null once the end is
                    // reached.
                    mCurrent = hasNext ? GetCurrentItem() : null;
                    return hasNext;
                }

                public override void Reset()
                {
                    base.Reset();
                    mCurrent = null;
                }

                public override object Current
                {
                    get { return mCurrent; }
                }
            }

            internal sealed class NestedCursor : CursorBase, IEnumerator
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private EnumeratorWrapper mInner;

                internal NestedCursor(EnumerableWrapper owner) : base(owner)
                {
                }

                public override bool MoveNext()
                {
                    while (true)
                    {
                        // The current inner collection is drained before the cursor moves to the
                        // next outer element; on the first call there is none yet.
                        if (mInner != null && mInner.MoveNext())
                            return true;

                        if (!base.MoveNext())
                            return false;

                        // Empty inner collections are skipped by looping: an outer sequence of
                        // [1,2], [] and [3] yields 1, 2, 3.
                        mInner = new EnumeratorWrapper(((IEnumerable)GetCurrentItem()).GetEnumerator());
                    }
                }

                public override object Current
                {
                    // Reads from the inner enumerator, because flattened items come from the inner
                    // collections.
                    get { return mInner.GetCurrent(); }
                }
            }
        }
    }
}
