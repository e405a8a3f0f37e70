/*
 * Keeps an ordered list of ISignable parts by sorting each part into a typed slot: one head token,
 * then lists of identifiers, element names, attribute selectors and component values, plus an
 * optional position. Count, the indexer, ToString and the nested enumerator all walk these slots
 * in that same fixed order, and the head always takes index 0. The enumerator copies the list's
 * version and bucket sizes when it is created and stops with an exception once the version
 * differs, so the list must not change during a foreach.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Represents an ordered list of <see cref="ISignable"/> parts.
/// </summary>
internal sealed partial class ComponentList : IReadOnlyList<ISignable>, IOwned, IEquatable<IOwned>, IEquatable<ComponentList>
{
    /// <summary>
    /// The head slot, which is index 0 in the indexer and the enumerator. It stays null when the
    /// list starts from an EmptyValue, and readers go through GetHead rather than this field.
    /// </summary>
    private NamedToken head;

    /// <summary>
    /// Each list below is created only when a part of its type arrives, so a bucket can be null.
    /// The indexer and the enumerator treat a null bucket as length zero.
    /// </summary>
    private List<CssIdentifier> identifiers;

    private List<ElementName> elementNames;

    private List<ComponentValueBase> componentValues;

    private List<AttributeSelector> attributeSelectors;

    /// <summary>
    /// ToString appends this last when it is set; it adds nothing to Count and never appears in the
    /// indexer.
    /// </summary>
    private PositionKind? position;

    /// <summary>
    /// Each enumerator takes a copy of this when it is created, and MoveNext throws if the two
    /// values differ.
    /// </summary>
    private ulong version;

    public ComponentList()
    {
    }

    /// <param name="part">
    /// The first part of the list.
    /// </param>
    public ComponentList(ISignable part)
    {
        // A null part throws at once. The type tests below then run in order, so a part whose type
        // matches several tests lands in the first one.
        if (part == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678586088));
        }

        // An EmptyValue gives a list that has only the empty head slot and no buckets.
        if (part is EmptyValue)
        {
            this.head = null;
            return;
        }

        if (part is NamedToken combinator)
        {
            this.head = combinator;
            return;
        }

        if (part is CssIdentifier selector)
        {
            this.identifiers = new List<CssIdentifier>(1) { selector };
            return;
        }

        if (part is ElementName standaloneBlock)
        {
            this.elementNames = new List<ElementName>(1) { standaloneBlock };
            return;
        }

        if (part is AttributeSelector group)
        {
            this.attributeSelectors = new List<AttributeSelector>(1) { group };
            return;
        }

        if (part is ComponentValueBase tokenSpecifier)
        {
            this.componentValues = new List<ComponentValueBase>(1) { tokenSpecifier };
            return;
        }

        // Any other ISignable type is refused, and the type's full name is put into the message.
        throw new ArgumentException(string.Format(StringTable.Lookup(678586085), part.GetType().FullName), StringTable.Lookup(678585905));
    }

    /// <param name="first">
    /// The first part of the list.
    /// </param>
    /// <param name="second">
    /// The second part of the list.
    /// </param>
    public ComponentList(ISignable first, ISignable second)
    {
        ISignable[] arr = { first, second };
        // The two- to five-part constructors all pass their arguments to AddParts as one array, in
        // argument order.
        this.AddParts(arr);
    }

    /// <param name="first">
    /// The first part of the list.
    /// </param>
    /// <param name="second">
    /// The second part of the list.
    /// </param>
    /// <param name="third">
    /// The third part of the list.
    /// </param>
    public ComponentList(ISignable first, ISignable second, ISignable third)
    {
        ISignable[] arr = { first, second, third };
        this.AddParts(arr);
    }

    /// <param name="first">
    /// The first part of the list.
    /// </param>
    /// <param name="second">
    /// The second part of the list.
    /// </param>
    /// <param name="third">
    /// The third part of the list.
    /// </param>
    /// <param name="fourth">
    /// The fourth part of the list.
    /// </param>
    public ComponentList(ISignable first, ISignable second, ISignable third, ISignable fourth)
    {
        ISignable[] arr = { first, second, third, fourth };
        this.AddParts(arr);
    }

    /// <param name="first">
    /// The first part of the list.
    /// </param>
    /// <param name="second">
    /// The second part of the list.
    /// </param>
    /// <param name="third">
    /// The third part of the list.
    /// </param>
    /// <param name="fourth">
    /// The fourth part of the list.
    /// </param>
    /// <param name="fifth">
    /// The fifth part of the list.
    /// </param>
    public ComponentList(ISignable first, ISignable second, ISignable third, ISignable fourth, ISignable fifth)
    {
        ISignable[] arr = { first, second, third, fourth, fifth };
        this.AddParts(arr);
    }

    /// <summary>
    /// Intializes a new instance of the <see cref="ComponentList"/>
    /// type given an enumeration of <see cref="ISignable"/>.
    /// </summary>
    /// <param name="parts">
    /// The parts to put in the list.
    /// </param>
    public ComponentList(IEnumerable<ISignable> parts)
    {
        if (parts == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678585870));
        }

        this.AddParts(parts);
    }

    /// <param name="part">
    /// The first part of the list.
    /// </param>
    /// <param name="position">
    /// The position of this list.
    /// </param>
    public ComponentList(ISignable part, PositionKind position)
        : this(part)
    {
        // The single-part constructor runs first, so the same null and type checks apply before
        // position is set.
        this.position = position;
    }

    /// <summary>
    /// Starts at 1 because the head slot is always counted, even when it is null. For example, one
    /// identifier and two component values give 1 + 1 + 2 = 4.
    /// </summary>
    public int Count
    {
        get
        {
            int count = 1;
            if (!EnumerableExtensions.IsEmptySequence(this.identifiers))
            {
                count += this.identifiers.Count;
            }

            if (!EnumerableExtensions.IsEmptySequence(this.elementNames))
            {
                count += this.elementNames.Count;
            }

            if (!EnumerableExtensions.IsEmptySequence(this.attributeSelectors))
            {
                count += this.attributeSelectors.Count;
            }

            if (!EnumerableExtensions.IsEmptySequence(this.componentValues))
            {
                count += this.componentValues.Count;
            }

            return count;
        }
    }

    public override string ToString()
    {
        // An empty list prints only the signature of a default EmptyValue, with no head, buckets
        // or position.
        if (this.IsEmpty())
        {
            return default(EmptyValue).GetSignature();
        }

        // The builder is taken from a pool and goes back through ReturnBuilder, whose return value
        // is the result.
        StringBuilder builder;
        // Set once an identifier, element name or attribute selector has been written; component
        // values and position do not set it.
        var prepend = false;
        builder = StringBuilderPool.RentBuilder();
        builder.Append(this.GetHead().GetSignature());

        if (!EnumerableExtensions.IsEmptySequence(this.identifiers))
        {
            foreach (var part in this.identifiers)
            {
                builder.Append(part.ToString());
            }

            prepend = true;
        }

        if (!EnumerableExtensions.IsEmptySequence(this.elementNames))
        {
            foreach (var part in this.elementNames)
            {
                builder.Append(part.ToString());
            }

            prepend = true;
        }

        if (!EnumerableExtensions.IsEmptySequence(this.attributeSelectors))
        {
            foreach (var part in this.attributeSelectors)
            {
                builder.Append(part.ToString());
            }

            prepend = true;
        }

        if (!EnumerableExtensions.IsEmptySequence(this.componentValues))
        {
            foreach (var part in this.componentValues)
            {
                builder.Append(part.ToString());
            }
        }

        if (this.position.HasValue)
        {
            var s = this.position.Value;
            builder.Append(s.ToString());
        }

        // A leading '*' is dropped only when one of those three buckets added text. A head of '*'
        // followed by '.a' prints '.a', while '*' followed only by component values keeps its
        // star.
        if (builder[0] == '*')
        {
            if (prepend)
            {
                builder.Remove(0, 1);
            }
        }

        return StringBuilderPool.ReturnBuilder(builder);
    }

    public ISignable this[int index]
    {
        get
        {
            // Negative indexes throw. Index 0 returns the head, and higher indexes are shifted
            // down by one to give an offset into the buckets laid end to end.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678585965), index, StringTable.Lookup(678492209));
            }

            if (index == 0)
            {
                return this.GetHead();
            }

            // A null bucket counts as length 0, so its range is empty and the search moves on to
            // the next bucket.
            int selLen = this.identifiers == null ? 0 : this.identifiers.Count;
            int sblLen = this.elementNames == null ? 0 : this.elementNames.Count;
            int grpLen = this.attributeSelectors == null ? 0 : this.attributeSelectors.Count;
            int tksLen = this.componentValues == null ? 0 : this.componentValues.Count;
            int offset = index - 1;

            // Example: with 2 identifiers, 1 element name, no attribute selectors and 3 component
            // values, index 4 gives offset 3. That misses the ranges [0,2) and [2,3) and returns
            // componentValues[3 - 3], which is componentValues[0].
            if (this.identifiers != null && offset < selLen)
            {
                return this.identifiers[offset];
            }
            else if (this.elementNames != null && offset >= selLen && offset < selLen + sblLen)
            {
                return this.elementNames[offset - selLen];
            }
            else if (this.attributeSelectors != null && offset >= selLen + sblLen && offset < selLen + sblLen + grpLen)
            {
                return this.attributeSelectors[offset - (selLen + sblLen)];
            }
            else if (offset >= selLen + sblLen + grpLen && offset < selLen + sblLen + grpLen + tksLen)
            {
                return this.componentValues[offset - (selLen + sblLen + grpLen)];
            }

            // An offset past the last bucket throws, with the index and Count put into the
            // message.
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678585978), index, string.Format(StringTable.Lookup(678585975), index, this.Count));
        }
    }

    public bool Equals(IOwned other)
    {
        // Equality against an IOwned is handed to NodeComparer; the ComponentList overload below
        // uses AreEqual instead.
        return new NodeComparer().Equals(this, other);
    }

    public bool Equals(ComponentList other)
    {
        return AreEqual(this, other);
    }

    public IEnumerator<ISignable> GetEnumerator()
    {
        // Each call returns a new enumerator, so separate foreach loops keep their own positions.
        return new ComponentEnumerator(this);
    }

    private sealed partial class ComponentEnumerator : IEnumerator<ISignable>
    {
        private readonly ComponentList owner;

        /// <summary>
        /// The owner's version at the moment of creation; MoveNext compares against it on every
        /// call.
        /// </summary>
        private readonly ulong version;

        private ComponentEnumeratorState state;

        private ISignable current;

        /// <summary>
        /// The bucket sizes are also taken at creation and kept through Reset, so MoveNext walks
        /// the sizes that existed when the enumerator was made.
        /// </summary>
        private readonly int identifierCount;

        private readonly int elementNameCount;

        private readonly int attributeSelectorCount;

        private readonly int componentValueCount;

        /// <summary>
        /// The position inside the current bucket. A value of -1 means before its first element,
        /// and it goes back to -1 each time the walk moves on to the next bucket.
        /// </summary>
        private int index = -1;

        public ComponentEnumerator(ComponentList owner)
        {
            this.owner = owner;
            this.version = owner.version;
            this.identifierCount = owner.identifiers == null ? 0 : owner.identifiers.Count;
            this.elementNameCount = owner.elementNames == null ? 0 : owner.elementNames.Count;
            this.attributeSelectorCount = owner.attributeSelectors == null ? 0 : owner.attributeSelectors.Count;
            this.componentValueCount = owner.componentValues == null ? 0 : owner.componentValues.Count;
        }

        public ISignable Current
        {
            get { return this.current; }
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // Every call, including calls after Finished, first throws if the owner's version has
            // changed.
            if (this.version != this.owner.version)
            {
                throw new InvalidOperationException(StringTable.Lookup(678586234));
            }

            switch (this.state)
            {
                // Start yields whatever GetHead returns, so a foreach always sees at least one
                // element, which matches Count starting at 1.
                case ComponentEnumeratorState.Start:
                    this.state = ComponentEnumeratorState.Head;
                    this.current = this.owner.GetHead();
                    return true;
                // Head behaves the same way as Identifiers: it either returns the next identifier
                // or falls through to ElementNames.
                case ComponentEnumeratorState.Head:
                    {
                        if (this.index + 1 >= this.identifierCount)
                        {
                            this.index = -1;
                            // goto case moves to the next bucket within the same call, so empty
                            // buckets are skipped without returning. With no identifiers and no
                            // element names, a call from Head goes straight on to the attribute
                            // selectors.
                            goto case ComponentEnumeratorState.ElementNames;
                        }
                        else
                        {
                            this.index++;
                            this.current = this.owner.identifiers[this.index];
                            this.state = ComponentEnumeratorState.Identifiers;

                            return true;
                        }
                    }

                case ComponentEnumeratorState.Identifiers:
                    {
                        if (this.index + 1 >= this.identifierCount)
                        {
                            this.index = -1;
                            goto case ComponentEnumeratorState.ElementNames;
                        }
                        else
                        {
                            this.index++;
                            this.current = this.owner.identifiers[this.index];
                            this.state = ComponentEnumeratorState.Identifiers;

                            return true;
                        }
                    }

                case ComponentEnumeratorState.ElementNames:
                    {
                        if (this.index + 1 >= this.elementNameCount)
                        {
                            this.index = -1;
                            goto case ComponentEnumeratorState.AttributeSelectors;
                        }
                        else
                        {
                            this.index++;
                            this.current = this.owner.elementNames[this.index];
                            this.state = ComponentEnumeratorState.ElementNames;

                            return true;
                        }
                    }

                case ComponentEnumeratorState.AttributeSelectors:
                    {
                        if (this.index + 1 >= this.attributeSelectorCount)
                        {
                            this.index = -1;
                            goto case ComponentEnumeratorState.ComponentValues;
                        }
                        else
                        {
                            this.index++;
                            this.current = this.owner.attributeSelectors[this.index];
                            this.state = ComponentEnumeratorState.AttributeSelectors;

                            return true;
                        }
                    }

                case ComponentEnumeratorState.ComponentValues:
                    {
                        if (this.index + 1 >= this.componentValueCount)
                        {
                            this.index = -1;
                            // After the last component value the walk reaches Finished, which
                            // clears Current and returns false.
                            goto case ComponentEnumeratorState.Finished;
                        }
                        else
                        {
                            this.index++;
                            this.current = this.owner.componentValues[this.index];
                            this.state = ComponentEnumeratorState.ComponentValues;

                            return true;
                        }
                    }

                // The state stays at Finished, so later calls keep returning false as long as the
                // version has not changed.
                case ComponentEnumeratorState.Finished:
                    this.state = ComponentEnumeratorState.Finished;
                    this.current = null;

                    return false;
                default:
                    // Any state outside the listed cases throws.
                    throw new InvalidOperationException(StringTable.Lookup(678586017));
            }
        }

        /// <summary>
        /// Returns to Start but keeps the stored version and bucket sizes, so a list changed since
        /// creation still throws on the next MoveNext.
        /// </summary>
        public void Reset()
        {
            this.state = ComponentEnumeratorState.Start;
            this.current = null;
            this.index = -1;
        }
    }
}
