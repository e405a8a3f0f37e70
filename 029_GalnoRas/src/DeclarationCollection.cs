using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

/// @x A collection of declarations keyed by their names.
internal sealed class DeclarationCollection : KeyedCollection<string, ITextNode>, IEquatable<DeclarationCollection>, ITextSerializer, ICloneable
{
    /// <summary>
    /// Keys come from PropertyName and are looked up with the default case-sensitive comparer. Add
    /// throws on a duplicate key, while AddOrReplace matches names ignoring case.
    /// </summary>
    internal DeclarationCollection()
    {
    }

    internal DeclarationCollection(ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678461462));

        Add(item);
    }

    /// <summary>
    /// Items are added as they are, not cloned, so the copy shares them with the source.
    /// </summary>
    internal DeclarationCollection(DeclarationCollection item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678461539));

        foreach (ITextNode declaration in item)
            Add(declaration);
    }

    protected override string GetKeyForItem(ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678461560));
        return item.PropertyName;
    }

    /// <summary>
    /// Null is rejected on both insert and replace, so every stored item can supply a key.
    /// </summary>
    protected override void InsertItem(int index, ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678461557));
        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678461506));
        base.SetItem(index, item);
    }

    /// @x Determines whether this instance is an empty collection.
    /// @returns \c true or \c false.
    public bool IsEmpty() => Count == 0;

    /// @x Retrieves the first item from this collection, which fails on empty collections instead of returning a null value.
    /// @returns The first item.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public ITextNode First()
    {
        // First and Last throw on an empty collection instead of returning null.
        if (IsEmpty()) throw new InvalidOperationException(StringTable.Lookup(678461535));
        return this[0];
    }

    /// @x Retrieves the last item from this collection, which fails on empty collections instead of returning a null value.
    /// @returns The last item.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public ITextNode Last()
    {
        if (IsEmpty()) throw new InvalidOperationException(StringTable.Lookup(678463388));
        return this[Count - 1];
    }

    /// @x Replaces an item with a similar name, or adds the item when there is none.
    /// @returns \c true when an item with a similar name already existed; otherwise \c false.
    public bool AddOrReplace(ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678463442));

        for (int i = 0; i < Count; i++)
        {
            // The scan is linear and ignores case. A match is replaced in place, so the
            // collection's order is kept.
            if (this[i].PropertyName.Equals(item.PropertyName, StringComparison.OrdinalIgnoreCase))
            {
                SetItem(i, item);
                return true;
            }
        }

        Add(item);
        return false;
    }

    /// @x Wraps a property into a declaration and adds it.
    public void AddProperty<TProp>(TProp value)
        where TProp : ICssValue
    {
        if (Validation.IsNull(value)) throw new ArgumentNullException(StringTable.Lookup(678463268));

        // This uses Add, so a second property of the same name throws.
        var item = new FlaggedValue<TProp>(value, false);
        Add(item);
    }

    /// @param name The name of this declaration.
    /// @x Retrieves an item from this collection by its name.
    public ITextNode Find(string name)
    {
        if (!Contains(name)) return null;
        return this[name];
    }

    public TDecl GetDeclaration<TDecl>(string name)
        where TDecl : ITextNode
    {
        // A blank name throws, and a missing name gives default(TDecl). An item of another type
        // throws InvalidCastException from the cast.
        if (TextFlow.IsBlank(name)) throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678463281)), StringTable.Lookup(678463249));

        try { return (TDecl)this[name]; }
        catch (KeyNotFoundException) { return default(TDecl); }
    }

    /// @x Retrieves a property of type \p TProp from the item in this collection specified by the name of \p TProp.
    /// @returns The retrieved item.
    public TProp GetProperty<TProp>()
        where TProp : ICssValue
    {
        var pt = typeof(TProp);

        string name;
        try { name = TypeRegistry.GetProperty(pt).GetName(); }
        // In contrast to "This call is invalid" which is nondescript, this error message is significantly friendlier.
        catch (NotSupportedException ex) { throw new InvalidOperationException(string.Format(StringTable.Lookup(678463342), pt.Name), ex); }

        ITextNode inner;
        // A missing name is reported with the type, the item count and the looked-up name.
        try { inner = this[name]; }
        catch (KeyNotFoundException ex) { throw new InvalidOperationException(string.Format(StringTable.Lookup(678463085), pt.Name, Count, name), ex); }

        // An item found under the name but not wrapped as FlaggedValue<TProp> also throws.
        var decl = inner as FlaggedValue<TProp>;
        if (decl == null)
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678462790), pt.Name, Count, name, inner.PropertyName));

        return decl.GetInnerValue();
    }

    /// @x Determines whether the named declaration is missing.
    /// @returns \c true when no declaration with the name exists; otherwise \c false.
    public bool DoesNotContain<TDecl>(string name)
        where TDecl : ITextNode
    {
        return !Contains(name);
    }

    /// @x Determines whether the declaration of the specified property is missing.
    /// @returns \c true when no declaration for the property exists; otherwise \c false.
    public bool IsPropertyMissing<TProp>()
        where TProp : ICssValue
    {
        var pt = typeof(TProp);

        CssProperty meta;
        string name;
        try
        {
            meta = TypeRegistry.GetProperty(pt);
            name = meta.GetName();
        }
        catch (NotSupportedException ex)
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678468480), pt.Name), ex);
        }

        return !Contains(name);
    }

    /// @x Checks if this collection already contains an equal item; in this case returns \c true.
    public bool ContainsEquivalent(ITextNode item)
    {
        if (ReferenceEquals(item, null)) throw new ArgumentNullException(StringTable.Lookup(678468451));

        foreach (var p in this)
        {
            if (p.Equals(item))
                return true;
        }

        return false;
    }

    public string Serialize(LayoutState format)
    {
        var builder = new StringBuilder();
        using var writer = new StringWriter(builder);
        Serialize(format, writer);
        return builder.ToString();
    }

    public void Serialize(LayoutState format, TextWriter writer)
    {
        // An empty collection writes a single string and stops. Otherwise the opening text, each
        // item and the closing text are written.
        if (IsEmpty())
        {
            writer.Write(StringTable.Lookup(678461653));
            return;
        }

        writer.Write(StringTable.Lookup(678474980));
        // A line break follows the opening text only when GetIsCompact() returns true.
        if (format.GetIsCompact()) writer.WriteLine();

        foreach (var d in this)
        {
            // Every item must implement ITextSerializer, or this cast throws InvalidCastException.
            var f = (ITextSerializer)d;
            f.Serialize(format, writer);
        }

        writer.Write(StringTable.Lookup(678475262));
    }

    internal void AddRange(DeclarationCollection other, bool ignoreSameNames)
    {
        if (EnumerableExtensions.IsEmptySequence(other)) return;

        // When true, same-named items are replaced, ignoring case. When false, equal duplicates
        // are skipped and a differing one throws, but the items added before it stay added.
        if (ignoreSameNames)
        {
            foreach (var declaration in other) this.AddOrReplace(declaration);
        }
        else
        {
            for (int i = 0; i < other.Count; i++)
            {
                var myDecl = other[i];
                if (this.Contains(myDecl.PropertyName))
                {
                    var otherDecl = this.Find(myDecl.PropertyName);
                    if (otherDecl.Equals(myDecl)) continue;

                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678468472), myDecl.PropertyName, myDecl.CssText, i, otherDecl.CssText));
                }
                else
                {
                    Add(myDecl);
                }
            }
        }
    }

    public bool Equals(DeclarationCollection other)
    {
        if (ReferenceEquals(this, other)) return true;
        if (ReferenceEquals(other, null)) return false;
        if (Count != other.Count) return false;

        foreach (var d in this)
        {
            // The item overload of Contains is used, which compares values, so order does not
            // matter as long as the counts match.
            if (!other.Contains(d))
                return false;
        }

        return true;
    }

    /// @x Clones this collection.
    public DeclarationCollection Copy() => new DeclarationCollection(this);
    object System.ICloneable.Clone() => Copy();

    /// @x Removes all declaration that also exist in another collection.
    internal static int RemoveMatching(DeclarationCollection removeIn, DeclarationCollection lookupIn)
    {
        // Items are removed from lookupIn, not removeIn: each lookupIn item whose name is in
        // removeIn with an equal value is dropped.
        if (ReferenceEquals(removeIn, null)) throw new ArgumentNullException(StringTable.Lookup(678468110));
        if (ReferenceEquals(lookupIn, null)) throw new ArgumentNullException(StringTable.Lookup(678468123));

        int count = 0;
        for (int i = 0; i < lookupIn.Count; i++)
        {
            var declaration = lookupIn[i];
            if (!removeIn.Contains(declaration.PropertyName)) continue;

            var previous = removeIn[declaration.PropertyName];
            // Same name but a different type throws instead of being compared.
            if (declaration.GetType() != previous.GetType())
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678468112), declaration.PropertyName, declaration.GetType().FullName, previous.GetType().FullName));

            if (declaration.Equals(previous))
            {
                lookupIn.RemoveAt(i);
                // Stepping back re-examines the item that shifted into slot i. count is the number
                // removed.
                i--;
                count++;
            }
        }

        return count;
    }

    internal static DeclarationCollection Except(DeclarationCollection remaining, DeclarationCollection input)
    {
        if (ReferenceEquals(input, null)) throw new ArgumentNullException(StringTable.Lookup(678467969));
        // A null or empty remaining gives a copy of input.
        if (ReferenceEquals(remaining, null) || remaining.IsEmpty()) return input.Copy();

        var result = new DeclarationCollection();

        for (int i = 0; i < input.Count; i++)
        {
            var declaration = input[i];
            // The result keeps input order. An item is kept when its name is absent from remaining
            // or its value differs.
            if (!remaining.Contains(declaration.PropertyName))
            {
                result.Add(declaration);
            }
            else
            {
                var previous = remaining[declaration.PropertyName];
                if (declaration.GetType() != previous.GetType())
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678468112), declaration.PropertyName, declaration.GetType().FullName, previous.GetType().FullName));

                if (!declaration.Equals(previous))
                {
                    result.Add(declaration);
                }
            }
        }

        return result;
    }
}
