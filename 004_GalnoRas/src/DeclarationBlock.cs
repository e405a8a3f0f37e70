using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

/// <summary>
/// Represents a collection of CSS declarations, uniquely identified by their names.
/// </summary>
/// <seealso cref="KeyedCollection{TKey,TItem}" />
/// <seealso cref="IEquatable{T}" />
/// <seealso cref="ITextSerializer"/>
/// <seealso cref="ICloneable"/>
internal sealed partial class DeclarationBlock : KeyedCollection<string, IVersionedItem>, IEquatable<DeclarationBlock>, ITextSerializer
    ,ICloneable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeclarationBlock"/> class.
    /// Cannot be empty and <paramref name="firstDeclaration"/> cannot be <c>null</c>.
    /// </summary>
    /// <param name="firstDeclaration">Initial declaration.</param>
    /// <exception cref="ArgumentNullException"><paramref name="firstDeclaration"/> is <c>null</c>.</exception>
    internal DeclarationBlock(IVersionedItem firstDeclaration)
    {
        if (firstDeclaration == null)
        {
            throw new ArgumentNullException(nameof(firstDeclaration));
        }

        // The block always starts with one item. A later Add with an existing key throws
        // ArgumentException from KeyedCollection.
        Add(firstDeclaration);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeclarationBlock"/> class as a copy of another instance.
    /// </summary>
    /// <param name="origin">The origin.</param>
    /// <exception cref="ArgumentNullException"><paramref name="origin"/> is <c>null</c>.</exception>
    internal DeclarationBlock(DeclarationBlock origin)
    {
        if (origin == null)
        {
            throw new ArgumentNullException(nameof(origin));
        }

        foreach (var decl in origin)
        {
            // The same item references are added, not clones, so a change to an item shows in both
            // blocks.
            Add(decl);
        }
    }

    /// <summary>
    /// When implemented in a derived class, extracts the key from the specified element.
    /// </summary>
    /// <param name="item">The element from which to extract the key.</param>
    /// <returns>The key for the specified element.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="item" /> is <c>null</c>.</exception>
    protected override string GetKeyForItem(IVersionedItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        return item.Version();
    }

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    public bool IsEmpty()
    {
        return Count == 0;
    }

    /// <summary>
    /// Returns the first CSS declaration in CSS declaration block.
    /// </summary>
    /// <returns>A <see cref="IVersionedItem"/> instance.</returns>
    /// <exception cref="InvalidOperationException">Cannot return first item, as this declaration block is empty.</exception>
    public IVersionedItem GetFirst()
    {
        if (this.IsEmpty())
        {
            throw new InvalidOperationException("Cannot return first item, as this declaration block is empty");
        }

        // Index 0 is the earliest item still present.
        return this[0];
    }

    /// <summary>
    /// Returns the last CSS declaration in CSS declaration block.
    /// </summary>
    /// <returns>A <see cref="IVersionedItem"/> instance.</returns>
    /// <exception cref="InvalidOperationException">Cannot return last item, as this declaration block is empty.</exception>
    public IVersionedItem GetLast()
    {
        if (this.IsEmpty())
        {
            throw new InvalidOperationException("Cannot return last item, as this declaration block is empty");
        }

        return this[Count - 1];
    }

    private static string GetDeclarationName<TDecl>()
        where TDecl : IVersionedItem
    {
        var type = typeof(TDecl);
        // CssDeclaration is rejected because no name can be derived from that type.
        if (type == typeof(CssDeclaration))
        {
            throw new ArgumentException("'UnknownCssDeclaration' instance is not allowed in this method");
        }

        // Generic declarations take their name from the type argument,
        // as Type.GetField("Name") gives no matches for generic types.
        if (type.IsGenericType && type.Name.Equals(typeof(CssPropertyValue<>).Name) && type.GenericTypeArguments.Length == 1)
        {
            return TypeKindMap.ResolveKind(type.GenericTypeArguments[0]).GetName();
        }
        
        // A non-generic declaration type must declare a constant string field named Name.
        // GetRawConstantValue reads its literal value.
        var fi = type.GetField("Name");
        if (fi == null)
        {
            throw new InvalidOperationException($"Internal error - Cannot get a constant field 'Name' from ICssDeclaration inheritor '{type.FullName}'");
        }

        var result = (string)fi.GetRawConstantValue();
        if (TextDirectionHelper.IsWhiteSpaceOnly(result))
        {
            throw new InvalidOperationException($"Internal error - string value of the constant field 'Name' in '{type.FullName}' cannot be NULL, empty or whitespaces");
        }

        return result;
    }

    /// <summary>
    /// Determines whether the collection lacks a declaration of type <typeparamref name="TDecl"/>.
    /// </summary>
    /// <typeparam name="TDecl">The type of the declaration.</typeparam>
    public bool ContainsDeclaration<TDecl>()
        where TDecl : IVersionedItem
    {
        // This is true when no declaration with that name is present.
        return !Contains(GetDeclarationName<TDecl>());
    }

    /// <summary>
    /// Adds the specified CSS declaration or replaces an existing one, if declaration with the same name already exists in collection.
    /// </summary>
    /// <param name="newDeclaration">New CSS declaration (item).</param>
    /// <returns><c>true</c> if an existing item replaced (i.e. the list already contained a declaration with such name), otherwise <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException">Argument is <c>null</c>.</exception>
    public bool SetDeclaration(IVersionedItem newDeclaration)
    {
        if (newDeclaration == null)
        {
            throw new ArgumentNullException(nameof(newDeclaration));
        }

        for (var i = 0; i < Count; i++)
        {
            // The name match here ignores case, so a declaration named "Margin" replaces "margin"
            // at the same position.
            if (this[i].Version().Equals(newDeclaration.Version(), StringComparison.OrdinalIgnoreCase))
            {
                // Removing before inserting frees the key, so InsertItem does not see a duplicate,
                // and the declaration keeps its place in output order.
                RemoveItem(i);
                InsertItem(i, newDeclaration);
                return true;
            }
        }

        // When nothing matches, the new declaration is appended at the end.
        Add(newDeclaration);
        return false;
    }

    /// <summary>
    /// Returns CSS declaration of the specified type or <c>null</c> if such declaration is not found.
    /// </summary>
    /// <typeparam name="TDecl">The type of the declaration to look for.</typeparam>
    /// <returns>An instance of <typeparamref name="TDecl"/> class or <c>null</c> if such declaration is not found.</returns>
    public TDecl GetDeclaration<TDecl>()
        where TDecl : IVersionedItem
    {
        var declName = GetDeclarationName<TDecl>();
        if (!Contains(declName))
        {
            return default(TDecl);
        }

        return (TDecl)base[declName];
    }

    /// <summary>
    /// Returns CSS declaration with the specified name or <c>null</c> if such declaration is not found.
    /// </summary>
    /// <param name="declarationName">Name of the CSS declaration to look for.</param>
    /// <typeparam name="TDecl">Desired type of the CSS declaration.</typeparam>
    /// <exception cref="ArgumentException"><paramref name="declarationName"/> is <c>null</c> or consists of whitespaces only.</exception>
    public TDecl TryGetDeclaration<TDecl>(string declarationName)
        where TDecl : IVersionedItem, new()
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(declarationName))
        {
            throw new ArgumentException($"{"Declaration property name"} cannot be NULL, empty or whitespaces", nameof(declarationName));
        }

        if (!Contains(declarationName))
        {
            return default(TDecl);
        }

        return (TDecl)base[declarationName];
    }

    /// <summary>
    /// Gets CSS declaration by name.
    /// </summary>
    /// <param name="declarationName">Name of the CSS declaration to look for.</param>
    /// <returns>An instance of <see cref="IVersionedItem"/> class or <c>null</c> if such declaration is not found.</returns>
    public IVersionedItem FindDeclaration(string declarationName)
    {
        // A null name makes Contains throw ArgumentNullException.
        if (!Contains(declarationName))
        {
            return null;
        }

        return base[declarationName];
    }

    /// <summary>
    /// Returns a text representation of this CSS declarations block.
    /// This method may return different results depending on current <see cref="FormatOptions"/>
    /// </summary>
    /// <param name="outputOptions">The options to control formatting for text output.</param>
    /// <returns>An instance of <see cref="System.String"/> class.</returns>
    public string Serialize(FormatOptions outputOptions)
    {
        var sb = new StringBuilder();
        using (var writer = new StringWriter(sb))
        {
            this.Serialize(outputOptions, writer);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Writes a CSS declarations to the specified <see cref="TextWriter"/>.
    /// This method may write different content to the output depending on current <see cref="FormatOptions"/>
    /// </summary>
    /// <param name="outputOptions">The options to control formatting for text output.</param>
    /// <param name="writer">The <see cref="TextWriter"/> to write output into.</param>
    public void Serialize(FormatOptions outputOptions, TextWriter writer)
    {
        // An empty block writes "{ }" with no line break, whatever the options.
        if (this.IsEmpty())
        {
            writer.Write("{ }");
            return;
        }

        // Only the braces and one optional line break after "{ " come from this method. Nothing is
        // written between declarations here.
        writer.Write("{ ");
        if (outputOptions.UseLineBreaks())
        {
            writer.WriteLine();
        }

        // Every item must implement ITextSerializer, or the cast throws InvalidCastException.
        foreach (var decl in this)
        {
            ((ITextSerializer)decl).Serialize(outputOptions, writer);
        }

        writer.Write("}");
    }

    /// <summary>
    /// Injects CSS <paramref name="otherDeclBlock">declarations</paramref> into current collection.
    /// </summary>
    /// <param name="otherDeclBlock">CSS declaration block to inject CSS declarations from. Can be <c>null</c> (then nothing done).</param>
    /// <param name="overwriteExisting">if set to <c>true</c> then existing CSS declarations in this instance will be <strong>overwritten</strong> with the ones in <paramref name="otherDeclBlock">declarations</paramref>,
    /// otherwise only absent declarations are added.</param>
    /// <exception cref="InvalidOperationException">If some CSS declarations in <paramref name="otherDeclBlock">source block</paramref> has the same name as ones in current instance,
    /// but with different value (e.g. <c>margin: 0px;</c> in source block, and <c>margin: 10px;</c> in current instance) and <paramref name="overwriteExisting"/> is set to <c>false</c>.</exception>
    internal void InjectFrom(DeclarationBlock otherDeclBlock, bool overwriteExisting)
    {
        // A null or empty source leaves this block unchanged.
        if (CollectionExtensions.IsNullOrEmpty<IVersionedItem>(otherDeclBlock))
        {
            return;
        }

        if (overwriteExisting)
        {
            foreach (var theirDecl in otherDeclBlock)
            {
                // Replaced names keep their positions, and new names are appended.
                SetDeclaration(theirDecl);
            }
        }
        else
        {
            // When a conflict throws, items from the source that were already added stay added, so
            // the block is not rolled back.
            for (var i = 0; i < otherDeclBlock.Count; i++)
            {
                var theirDecl = otherDeclBlock[i];

                if (Contains(theirDecl.Version()))
                {
                    // Handle cases below:

                    // - CSS declarations with the same name and value
                    // (e.g. "padding-left: 10px;" and "padding-left: 10px;")
                    var ourDecl = FindDeclaration(theirDecl.Version());
                    // A same-name item with an equal value counts as already present.
                    if (ourDecl.Equals(theirDecl))
                    {
                        continue; // i.e. nothing to do
                    }

                    // - CSS declarations with the same name and different value
                    // (e.g. "padding-left: 0px;" and "padding-left: 10px;")
                    throw new InvalidOperationException($"Cannot inject a '{theirDecl.Version()}' CSS declaration with value '{theirDecl.Revision()}' from specified 'otherDeclBlock' (located at 0-based index {i}), because this CssDeclarationBlock already contains it, but with different value '{ourDecl.Revision()}'");
                }
                else
                {
                    // (e.g. "padding-left: 0px;" and "padding-bottom: 10px;")
                    Add(theirDecl);
                }
            }
        }
    }

    /// <summary>
    /// Determines whether this instance has the same content as the specified one.
    /// </summary>
    /// <param name="other">Another CSS declaration block.</param>
    /// <returns>Returns <c>true</c> if this instance has the same content as specified one, otherwise <c>false</c>.</returns>
    /// <remarks>Empty CSS declaration blocks (e.g. with <c>0</c> items) are technically equal.</remarks>
    public bool Equals(DeclarationBlock other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        // Order is ignored: equal counts plus every item of ours being found in the other block is
        // enough, so {a, b} equals {b, a}.
        if (Count != other.Count)
        {
            return false;
        }

        foreach (var ourDecl in this)
        {
            if (other.Contains(ourDecl))
            {
                continue;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    public DeclarationBlock Duplicate()
    {
        // Execute copy-ctor
        return new DeclarationBlock(this);
    }

    object ICloneable.Clone()
    {
        // Clone is the shallow copy made by the copy constructor.
        return this.Duplicate();
    }

    #region Declaration Block aware compare (comparison of *declaration blocks*)

    /// <summary>
    /// Subtracts <paramref name="original"/> declaration block from <paramref name="resultant"/> declaration block.
    /// </summary>
    /// <param name="original">Original CSS declaration block (aka origin).</param>
    /// <param name="resultant">The resultant CSS declaration block, built on the base of <paramref name="original"/>.</param>
    /// <returns>A number of excluded CSS declarations.</returns>
    /// <exception cref="ArgumentNullException">One or both arguments <c>null</c>.</exception>
    /// <exception cref="InvalidOperationException">If there's a pair of CSS declarations with the same name (e.g. 'margin') but different type.</exception>
    internal static int RemoveIdentical(DeclarationBlock original, DeclarationBlock resultant)
    {
        if (original == null)
        {
            throw new ArgumentNullException(nameof(original));
        }
        
        if (resultant == null)
        {
            throw new ArgumentNullException(nameof(resultant));
        }

        var result = 0;
        for (var i = 0; i < resultant.Count; i++)
        {
            var resultantDecl = resultant[i];
            // Names found only in the resultant block are kept.
            if (!original.Contains(resultantDecl.Version()))
            {
                continue;
            }
            var originalDecl = original[resultantDecl.Version()];
            // A shared name with differing declaration types is treated as an internal error, not
            // as a changed value.
            if (resultantDecl.GetType() != originalDecl.GetType())
            {
                throw new InvalidOperationException($"Internal error - CSS declarations with the same name '{resultantDecl.Version()}' have different types (1st: '{resultantDecl.GetType().FullName}', 2nd: '{originalDecl.GetType().FullName}')");
            }

            if (resultantDecl.Equals(originalDecl))
            {
                resultant.RemoveAt(i);
                // After RemoveAt, the next item shifts down into index i. Decrementing i makes it
                // the next one checked. Example: removing index 2 of 5 moves the old index 3 to 2.
                i--;
                result++;
            }
        }

        return result;
    }

    internal static DeclarationBlock Subtract(DeclarationBlock origDeclBlock, DeclarationBlock newDeclBlock)
    {
        if (newDeclBlock == null)
        {
            throw new ArgumentNullException("b");
        }

        // With no original, every new declaration counts as changed. A copy is returned so the
        // caller's block is not shared.
        if (origDeclBlock == null || origDeclBlock.IsEmpty())
        {
            return newDeclBlock.Duplicate();
        }

        // The result keeps the order of newDeclBlock. Names present only in the original do not
        // appear.
        var result = new DeclarationBlock();
        // Keep only new and modified values in CSS statement...
        for (var i = 0; i < newDeclBlock.Count; i++)
        {
            var newDecl = newDeclBlock[i];
            if (!origDeclBlock.Contains(newDecl.Version()))
            {
                // Brand new CSS declaration...
                result.Add(newDecl);
            }
            else
            {
                // CSS declaration found in original statement...
                var origDecl = origDeclBlock[newDecl.Version()];
                if (newDecl.GetType() != origDecl.GetType())
                {
                    throw new InvalidOperationException($"Internal error - CSS declarations with the same name '{newDecl.Version()}' have different types (1st: '{newDecl.GetType().FullName}', 2nd: '{origDecl.GetType().FullName}')");
                }

                // Declarations with unchanged values are left out.
                if (!newDecl.Equals(origDecl))
                {
                    // ... and it was changed...
                    result.Add(newDecl);
                }
            }
        }

        return result;
    }

    #endregion // Declaration Block aware compare (comparison of *declaration blocks*)
}
