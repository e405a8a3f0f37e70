/*
 * Wraps one list expression, plus an optional second one, into an object holder whose value
 * enumerates both lists in turn. Create checks that the second expression yields an IEnumerable,
 * uses ConversionRules4 to pick a range that both lists share, and stores that range's element
 * mapping, which the ExpressionTarget members report. Object() evaluates the nodes only when asked
 * and hands their values to SequencePair, whose enumerator reads the first list and then switches
 * to the second.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed partial class MergedSequence : IObjectHolder, ExpressionTarget
{
    #region [ Fields ]

    /// <summary>
    /// Evaluated in Object() and cast to IEnumerable, so its value must be enumerable; its items
    /// are read first.
    /// </summary>
    private readonly ResolvableNode dataList;
    /// <summary>
    /// Null for sequences built by CreateFrom; otherwise its items follow those of dataList.
    /// </summary>
    private readonly ResolvableNode dataPoint;
    /// <summary>
    /// Element mapping of the chosen range; GetValueType, GetConstantValue and GetDefaultValue all
    /// delegate to it.
    /// </summary>
    private readonly TypeMapping rangeView;
    private readonly bool guessGroupType;

    #endregion [ Fields ]

    #region [ Constructors ]

    private MergedSequence(ResolvableNode dataList, ResolvableNode dataPoint, TypeMapping rangeView, bool guessGroupType)
    {
        this.dataList = dataList;
        this.dataPoint = dataPoint;
        this.rangeView = rangeView;
        this.guessGroupType = guessGroupType;
    }

    #endregion [ Constructors ]

    #region [ Statics ]

    internal static IObjectHolder CreateFrom(ResolvableNode dataList, IPropertyContainer rangeSpace)
    {
        return Create(dataList, null, rangeSpace, true);
    }

    internal static IObjectHolder CreateJoined(ResolvableNode dataList, ResolvableNode dataPoint, IPropertyContainer rangeSpace)
    {
        return Create(dataList, dataPoint, rangeSpace, true);
    }

    internal static IObjectHolder CreateSingle(ResolvableNode dataList, ResolvableNode dataPoint, IPropertyContainer rangeSpace)
    {
        return Create(dataList, dataPoint, rangeSpace, false);
    }

    private static IObjectHolder Create(ResolvableNode dataList, ResolvableNode dataPoint, IPropertyContainer rangeSpace, bool guessGroupType)
    {
        // A second list whose value type is not IEnumerable cannot be merged, so null is returned
        // instead of a holder; callers of the three factories must handle that.
        if (dataPoint != null && !typeof(IEnumerable).IsAssignableFrom(dataPoint.GetValueType()))
        {
            return null;
        }

        var listRange = TypeRegistry3.GetMapping((TypeMapping)dataList, rangeSpace);
        TypeMapping pointRange = null;
        if (dataPoint == null)
        {
            pointRange = listRange;
        }
        else
        {
            var dataPointRange = TypeRegistry3.GetMapping((TypeMapping)dataPoint, rangeSpace);
            // The two ranges must be related by an explicit conversion in one direction. When both
            // directions hold, this first check wins and the second list's range is used.
            if (ConversionRules4.IsExplicitConversion(listRange, dataPointRange))
            {
                pointRange = dataPointRange;
            }
            else if (ConversionRules4.IsExplicitConversion(dataPointRange, listRange))
            {
                pointRange = listRange;
            }
            else
            {
                return null;
            }
        }

        // For example, CreateFrom leaves pointRange equal to the list's own mapping, so rangeView
        // becomes that mapping's element mapping.
        var rangeView = TypeRegistry3.GetElementMapping(pointRange, rangeSpace);
        return new MergedSequence(dataList, dataPoint, rangeView, guessGroupType);
    }

    #endregion [ Statics ]

    #region [ Methods ]

    object IObjectHolder.Object()
    {
        var dataList = (IEnumerable)this.dataList.Object();

        // The null-conditional leaves dataPoint null when there is no second node, and
        // SequencePair then has no list to append.
        var dataPoint = (IEnumerable)this.dataPoint?.Object();
        return new SequencePair(dataList, dataPoint, this.guessGroupType);
    }

    Type ExpressionTarget.GetValueType()
    {
        return this.rangeView.GetValueType();
    }

    object ExpressionTarget.GetConstantValue()
    {
        return this.rangeView.GetConstantValue();
    }

    object ExpressionTarget.GetDefaultValue()
    {
        return this.rangeView.GetDefaultValue();
    }

    bool ExpressionTarget.IsValid()
    {
        return false;
    }

    #endregion [ Methods ]

    #region [ Classes ]

    private sealed partial class SequencePair : IEnumerable
    {
        #region [ Fields ]

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable associatedListObject;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable listObject;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool guessGroupType;

        #endregion [ Fields ]

        #region [ Constructors ]

        internal SequencePair(IEnumerable objectList, IEnumerable associatedObjectList, bool guessGroupType)
        {
            // The parameter order differs from the field order: the first argument is the list
            // read first, and the second is the list appended after it.
            this.listObject = objectList;
            this.associatedListObject = associatedObjectList;
            this.guessGroupType = guessGroupType;
        }

        #endregion [ Constructors ]

        #region [ Classes ]

        internal sealed partial class SequencePairEnumerator : IEnumerator
        {
            #region [ Fields ]

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly SequencePair owner;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ForwardingEnumerator list;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ForwardingEnumerator associatedList;

            /// <summary>
            /// Null unless the owner was built with guessGroupType true; Reset recreates it, so
            /// each pass starts with an empty table.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Hashtable guessedGroupType;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isDisposed;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ForwardingEnumerator current;

            #endregion [ Fields ]

            #region [ Constructors ]

            internal SequencePairEnumerator(SequencePair collection)
            {
                this.owner = collection;
                // Reset also serves as initialisation, so a new enumerator starts at the first
                // list.
                this.Reset();
            }

            #endregion [ Constructors ]

            #region [ Methods ]

            public void Reset()
            {
                // Fresh enumerators are taken from the owner's collections, so Reset restarts both
                // lists from their sources. A null first list throws here.
                this.list = new ForwardingEnumerator(this.owner.listObject.GetEnumerator());
                this.associatedList = (this.owner.associatedListObject == null) ? null : new ForwardingEnumerator(this.owner.associatedListObject.GetEnumerator());
                this.guessedGroupType = (!this.owner.guessGroupType) ? null : new Hashtable();
                this.isDisposed = false;
                this.current = this.list;
            }

            public bool MoveNext()
            {
                if (Advance())
                {
                    return true;
                }

                // The switch happens only once. When current is already associatedList, a failed
                // Advance ends the enumeration without going back to the first list.
                if (this.current == this.list && this.associatedList != null)
                {
                    this.current = this.associatedList;
                    return Advance();
                }

                return false;
            }

            /// <summary>
            /// Reads from whichever list is active, so after the switch Current reports items of
            /// the second list.
            /// </summary>
            public object Current => this.current.CurrentValue();

            #endregion [ Methods ]
        }

        #endregion [ Classes ]
    }

    #endregion [ Classes ]
}
