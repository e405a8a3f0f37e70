/*
 * Combines one or two data nodes into a single typed value whose value enumerates items from the
 * first source, then from the second. The Create overloads set the removeDuplicates flag, which
 * CreateStrict clears. They also settle one item type for both sources and return null when the
 * two cannot agree. GetValue builds a CombinedEnumerable over the sources' current values. Its
 * CombinedEnumerator walks the first enumerator to the end, then switches once to the second.
 */
using System;
using System.Collections;

internal sealed partial class MergeDataSource : ITypedValue, ITypeInfo
{
    private readonly IDataNode primarySource;

    private readonly IDataNode secondarySource;

    private readonly Argument2 itemType;

    /// <summary>
    /// Passed on to CombinedEnumerable. When true, each enumerator pass gets its own Hashtable of
    /// seen items.
    /// </summary>
    private readonly bool distinct;

    private MergeDataSource(IDataNode primary, IDataNode secondary, Argument2 type, bool removeDuplicates)
    {
        this.primarySource = primary;
        this.secondarySource = secondary;
        this.itemType = type;
        this.distinct = removeDuplicates;
    }

    internal static ITypedValue Create(IDataNode primary, ISettingsSource settings)
    {
        return MergeDataSource.Create(primary, null, settings, true);
    }

    internal static ITypedValue Create(IDataNode primary, IDataNode secondary, ISettingsSource settings)
    {
        return MergeDataSource.Create(primary, secondary, settings, true);
    }

    internal static ITypedValue CreateStrict(IDataNode primary, IDataNode secondary, ISettingsSource settings)
    {
        return MergeDataSource.Create(primary, secondary, settings, false);
    }

    private static ITypedValue Create(IDataNode primary, IDataNode secondary, ISettingsSource settings, bool removeDuplicates)
    {
        // A non-null secondary node whose own type does not implement IEnumerable makes creation
        // return null.
        if (secondary != null && !typeof(System.Collections.IEnumerable).IsAssignableFrom(secondary.GetType()))
        {
            return null;
        }

        Argument2 primaryArgument = TypeConverters.ToArgument(primary, settings);
        Argument2 commonArgument;
        if (secondary == null)
        {
            commonArgument = primaryArgument;
        }
        else
        {
            Argument2 secondaryArgument = TypeConverters.ToArgument(secondary, settings);
            // The shared item type comes from exact-match tests in both directions. The
            // secondary's argument wins when the primary matches it, otherwise the primary's wins
            // when the secondary matches it, and with no match the result is null. The winner is
            // then normalized.
            if (TypeConversionRules.IsExactMatch(primaryArgument, secondaryArgument))
            {
                commonArgument = secondaryArgument;
            }
            else
            {
                if (!TypeConversionRules.IsExactMatch(secondaryArgument, primaryArgument))
                {
                    return null;
                }

                commonArgument = primaryArgument;
            }
        }

        Argument2 resultArgument = TypeConverters.Normalize(commonArgument, settings);
        return new MergeDataSource(primary, secondary, resultArgument, removeDuplicates);
    }

    object ITypedValue.GetValue()
    {
        // The sources are read on every GetValue call, so each call sees their current values. A
        // non-null value that is not IEnumerable makes the cast throw InvalidCastException.
        System.Collections.IEnumerable first = (System.Collections.IEnumerable)this.primarySource.GetValue();
        System.Collections.IEnumerable second = ((this.secondarySource == null) ? null : ((System.Collections.IEnumerable)this.secondarySource.GetValue()));
        return new MergeDataSource.CombinedEnumerable(first, second, this.distinct);
    }

    bool ITypedValue.HasValue()
    {
        // HasValue and IsNullable report false whatever the sources hold.
        return false;
    }

    System.Type ITypeInfo.GetType()
    {
        return this.itemType.GetType();
    }

    System.Type ITypeInfo.GetBaseType()
    {
        return this.itemType.GetBaseType();
    }

    object ITypeInfo.GetDefault()
    {
        return this.itemType.GetDefault();
    }

    object ITypeInfo.GetBoxed()
    {
        return this.itemType.GetBoxed();
    }

    bool ITypeInfo.IsNullable()
    {
        return false;
    }

    private sealed partial class CombinedEnumerable : System.Collections.IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.IEnumerable first;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.IEnumerable second;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly bool distinct;

        internal CombinedEnumerable(System.Collections.IEnumerable first, System.Collections.IEnumerable second, bool distinct)
        {
            this.first = first;
            this.second = second;
            this.distinct = distinct;
        }

        internal sealed partial class CombinedEnumerator : System.Collections.IEnumerator
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly CombinedEnumerable owner;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private EnumeratorWrapper firstEnumerator;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private EnumeratorWrapper secondEnumerator;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Collections.Hashtable seenItems;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private bool hasCurrent;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private EnumeratorWrapper activeEnumerator;

            /// <summary>
            /// The constructor calls Reset, so a new enumerator starts with fresh inner
            /// enumerators.
            /// </summary>
            internal CombinedEnumerator(CombinedEnumerable owner)
            {
                this.owner = owner;
                this.Reset();
            }

            public void Reset()
            {
                this.firstEnumerator = new EnumeratorWrapper(((System.Collections.IEnumerable)this.owner.first).GetEnumerator());
                this.secondEnumerator = ((this.owner.second == null) ? null : new EnumeratorWrapper(((System.Collections.IEnumerable)this.owner.second).GetEnumerator()));
                // Reset rebuilds all state, so enumeration restarts from the first source with a
                // new seen table.
                this.seenItems = (this.owner.distinct ? new System.Collections.Hashtable() : null);
                this.hasCurrent = false;
                this.activeEnumerator = this.firstEnumerator;
            }

            public bool MoveNext()
            {
                // Once the first source is exhausted, the enumerator switches to the second and
                // tries once more. After the second is exhausted, or when there is no second
                // source, MoveNext returns false.
                if (this.MoveNextItem())
                {
                    return true;
                }

                if (this.activeEnumerator == this.firstEnumerator && this.secondEnumerator != null)
                {
                    this.activeEnumerator = this.secondEnumerator;
                    return this.MoveNextItem();
                }

                return false;
            }

            public object Current
            {
                get
                {
                    // Current reads whichever enumerator is active, so it follows the switch made
                    // in MoveNext.
                    return this.activeEnumerator.GetCurrent();
                }
            }
        }
    }
}
