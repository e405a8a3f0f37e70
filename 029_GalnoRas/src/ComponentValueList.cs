/// <summary>
/// Represents a sequence of components joined by combinators.
/// </summary>
internal sealed class ComponentValueList : System.Collections.Generic.IEnumerable<ComponentList>, System.Collections.IEnumerable, IOwned, System.IEquatable<IOwned> {
    /// <summary>
    /// The components.
    /// </summary>
    private readonly NonEmptyList2<ComponentList> components;
    /// <summary>
    /// The combinators.
    /// </summary>
    private readonly System.Collections.Generic.List<CssCombinator> combinators = new System.Collections.Generic.List<CssCombinator>();
    /// <summary>
    /// Initializes a new instance of the <see cref="ComponentValueList" /> class.
    /// </summary>
    /// <param name="component">The first component.</param>
    public ComponentValueList(IOwned component) {
        // Every constructor and AddComponent keep one rule: there is always one more component
        // than combinators, and combinator i joins components i and i+1.
        if (component == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678584331));
        }
        ISignable signable;
        // ISignable is tested first. An object that is both an ISignable and a ComponentList is
        // therefore wrapped in a new ComponentList instead of being used as is.
        if ((signable = component as ISignable) != null) {
            components = new NonEmptyList2<ComponentList>(new ComponentList(signable));
            return;
        }
        ComponentList list;
        if ((list = component as ComponentList) != null) {
            components = new NonEmptyList2<ComponentList>(list);
            return;
        }
        // Any other IOwned implementation is refused.
        throw new System.ArgumentException(string.Format(StringTable.Lookup(678584320), component.GetType().Name), StringTable.Lookup(678586341));
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ComponentValueList" /> class.
    /// </summary>
    /// <param name="first">The first component.</param>
    /// <param name="combinator">The combinator.</param>
    /// <param name="second">The second component.</param>
    public ComponentValueList(ComponentList first, CssCombinator combinator, ComponentList second) {
        if (first == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586354));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586319));
        }
        components = new NonEmptyList2<ComponentList>(first);
        combinators.Add(combinator);
        components.Append(second);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ComponentValueList" /> class.
    /// </summary>
    /// <param name="first">The first component.</param>
    /// <param name="firstCombinator">The first combinator.</param>
    /// <param name="second">The second component.</param>
    /// <param name="secondCombinator">The second combinator.</param>
    /// <param name="third">The third component.</param>
    public ComponentValueList(ComponentList first, CssCombinator firstCombinator, ComponentList second, CssCombinator secondCombinator, ComponentList third) {
        if (first == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586308));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586321));
        }
        if (third == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586158));
        }
        // Each list is filled in its own run, and position defines the pairing: firstCombinator
        // joins first and second, and secondCombinator joins second and third.
        components = new NonEmptyList2<ComponentList>(first);
        components.Append(second);
        components.Append(third);
        combinators.Add(firstCombinator);
        combinators.Add(secondCombinator);
    }
    /// <summary>
    /// Gets the specificity.
    /// </summary>
    /// <returns>The sum of the components' specificities.</returns>
    public CssNumber GetOwner() {
        // The total is the sum over the components only. Combinators add nothing.
        CssNumber total = default(CssNumber);
        for (int count = components.Count, i = 0; i < count; i++) {
            total += components[i].GetOwner();
        }
        return total;
    }
    /// <summary>
    /// Gets the number of components.
    /// </summary>
    /// <returns>The number of components.</returns>
    public int ComponentCount() {
        return components.Count;
    }
    /// <summary>
    /// Gets the number of combinators.
    /// </summary>
    /// <returns>The number of combinators.</returns>
    public int SeparatorCount() {
        return combinators.Count;
    }
    /// <summary>
    /// Gets the first component.
    /// </summary>
    /// <returns>The first component.</returns>
    public ComponentList First() {
        return components.RemoveFirst();
    }
    /// <summary>
    /// Gets the last component.
    /// </summary>
    /// <returns>The last component.</returns>
    public ComponentList Last() {
        return components.RemoveLast();
    }
    /// <summary>
    /// Gets the <see cref="ComponentList" /> at the specified index.
    /// </summary>
    /// <value>The <see cref="ComponentList" /> at the specified index.</value>
    public ComponentList this[int index] {
        get {
            return components[index];
        }
    }
    /// <summary>
    /// Gets the combinator at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The combinator at the specified index.</returns>
    public CssCombinator GetSeparator(int index) {
        return combinators[index];
    }
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.</returns>
    public System.Collections.Generic.IEnumerator<ComponentList> GetEnumerator() {
        return components.GetEnumerator();
    }
    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    /// <summary>
    /// Appends the specified combinator and component.
    /// </summary>
    /// <param name="combinator">The combinator.</param>
    /// <param name="component">The component.</param>
    public void AddComponent(CssCombinator combinator, IOwned component) {
        // The list is validated before anything is added, so an inconsistent list throws instead
        // of growing further.
        EnsureValid();
        if (component == null) {
            throw new System.ArgumentNullException(StringTable.Lookup(678586171));
        }
        ISignable signable;
        // The combinator and the component are added together in each branch, so a refused type
        // leaves both lists unchanged.
        if ((signable = component as ISignable) != null) {
            combinators.Add(combinator);
            components.Append(new ComponentList(signable));
            return;
        }
        ComponentList list;
        if ((list = component as ComponentList) != null) {
            combinators.Add(combinator);
            components.Append(list);
            return;
        }
        throw new System.ArgumentException(string.Format(StringTable.Lookup(678584320), component.GetType().Name), StringTable.Lookup(678586160));
    }
    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that represents this instance.
    /// </returns>
    public override string ToString() {
        EnsureValid();
        System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
        // components[0] always exists, so the first component is written with no combinator before
        // it.
        builder.Append(components[0].ToString());
        // Each combinator symbol comes before the component it joins. For components a, b, c and
        // combinators x, y the text is a, x, b, y, c joined with nothing in between.
        for (int i = 1, j = 0; i < components.Count && j < combinators.Count; i++, j++) {
            builder.Append(combinators[j].GetSymbol());
            builder.Append(components[i]);
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }
    /// <summary>
    /// Checks whether the current list is valid.
    /// </summary>
    private void EnsureValid() {
        // Two shapes are accepted: one component with no combinators, or n components with n - 1
        // combinators. Anything else throws.
        if (components.Count == 1 && EnumerableExtensions.IsEmptySequence(combinators)) {
            return;
        }
        if (combinators != null && components.Count == combinators.Count + 1) {
            return;
        }
        throw new System.InvalidOperationException(StringTable.Lookup(678586125));
    }
    /// <summary>
    /// Determines whether the specified <see cref="IOwned" /> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="IOwned" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="IOwned" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(IOwned other) {
        return new NodeComparer().Equals(this, other);
    }
    /// <summary>
    /// Checks whether two lists are equal.
    /// </summary>
    /// <param name="left">The first list.</param>
    /// <param name="right">The second list.</param>
    /// <returns>
    /// Returns true if both lists are equal, false otherwise.
    /// </returns>
    internal static bool AreEqual(ComponentValueList left, ComponentValueList right) {
        // Reference equality is checked first, which also treats two nulls as equal.
        if ((object)left == (object)right) {
            return true;
        }
        if (left == null || right == null) {
            return false;
        }
        // Counts are compared before elements so that the index loops below stay in range for both
        // lists.
        if (left.components.Count != right.components.Count) {
            return false;
        }
        if (left.combinators.Count != right.combinators.Count) {
            return false;
        }
        // Order matters: the same components in a different order are not equal.
        for (int i = 0; i < left.components.Count; i++) {
            ComponentList leftComponent = left.components[i];
            ComponentList rightComponent = right.components[i];
            if (!ComponentList.AreEqual(leftComponent, rightComponent)) {
                return false;
            }
        }
        for (int i = 0; i < left.combinators.Count; i++) {
            CssCombinator leftCombinator = left.combinators[i];
            CssCombinator rightCombinator = right.combinators[i];
            if (!leftCombinator.Equals(rightCombinator)) {
                return false;
            }
        }
        return true;
    }
}
