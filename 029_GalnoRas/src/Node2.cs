/*
 * Abstract base for attributed markup nodes. Each node owns a DeclarationList created in the
 * constructor, and subclasses supply the tag name, categories and Clone. A child is attached in
 * three steps: validation through As() when it is non-null, splicing the child's link next to this
 * node's link, and passing scope and depth down with SetOwnerRecursive. Formatting goes through
 * MarkupWriter. Three helpers bind this node to a named entry in a PropertyCollection: EnsureNamed
 * reuses or registers a name, EnsureUniqueNamed retries generated names, and AddUniqueNamed
 * appends numeric suffixes.
 */
using System;
using System.IO;
using System.Text;

internal abstract partial class Node2 : LayoutNode, ICloneable
{
    // Protected constructor for internal parser.
    protected Node2()
    {
        // Created here so that Attributes() returns a list right after construction; every Clone
        // copies into this list.
        attributeList = new DeclarationList();
    }

    public DeclarationList Attributes()
    {
        return attributeList;
    }

    public virtual T AppendChild<T>(T child) where T : Node2
    {
        // Validation runs only when As() yields an element. A node whose As() returns null skips
        // the check.
        if (base.As() != null)
        {
            base.As().
                RequireValidChild<T>(child);
        }

        TreeNode<LayoutNode> childNodes =
            ((IHandler)child).GetChildLink();
        // AppendChild and PrependChild differ only here: one calls InsertBefore on this node's
        // link and the other calls InsertAfter.
        link.InsertBefore(childNodes);
        // The child receives this node's scope and a depth one below this node's.
        this.SetOwnerRecursive(child, scope, (byte)(depth - 1));
        return child;
    }

    public virtual T PrependChild<T>(T child) where T : Node2
    {
        if (base.As() != null)
        {
            base.As().
                RequireValidChild<T>(child);
        }

        TreeNode<LayoutNode> childNodes =
            ((IHandler)child).GetChildLink();
        link.InsertAfter(childNodes);
        this.SetOwnerRecursive(child, scope, (byte)(depth - 1));
        return child;
    }

    public override string Format(RenderOptions options)
    {
        // The builder is rented from a pool. The string that ReturnBuilder gives back while
        // returning the builder is the formatted result.
        StringBuilder output = StringBuilderPool.RentBuilder();
        using (StringWriter writer = new StringWriter(output))
        {
            MarkupWriter.WriteNode(this, options, writer, null);
        }

        return StringBuilderPool.ReturnBuilder(output);
    }

    public override void Format(RenderOptions options,
        TextWriter output)
    {
        MarkupWriter.WriteNode(this, options, output, null);
    }

    public override string NodeName()
    {
        return TagName();
    }

    internal string GenerateName()
    {
        // This reaches the owning document through As(), so it needs a node whose As() is not
        // null.
        return As().OwnerDocument().CreateUniqueName(this);
    }

    internal DeclarationCollection EnsureNamed(DeclarationCollection a, PropertyCollection x)
    {
        if (x == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678594366));
        }

        string named;
        // If the attribute named by this string-table entry exists, its scoped name from the order
        // view is reused. Otherwise a freshly generated name is registered in the order view.
        if (Attributes().Contains(StringTable.Lookup(678436873)))
        {
            named = Attributes().GetOrderView().GetScopedName(true);
        }
        else
        {
            // Create global registry entry into the document.
            named = GenerateName();
            Attributes().GetOrderView().Register(named);
        }

        // Create the resource mapping into the context, if it doesn't exist.
        ComponentSequence key = new ComponentSequence(new IOwned[] { new CssIdentifier(named) });
        NodeReference existing = x.GetItem(key, false);
        DeclarationCollection result;
        // An existing entry keeps its key. A null argument returns that entry's current children,
        // while a non-null argument replaces them and is itself returned.
        if (existing != null)
        {
            if (a == null)
            {
                result = existing.Children();
            }
            else
            {
                existing.Children(a);
                result = a;
            }
        }
        else
        {
            // With no entry, the argument (or a new empty collection when it is null) is wrapped
            // in a new NodeReference and inserted.
            result = a == null ? new DeclarationCollection() : a;
            existing = new NodeReference(key, result);
            x.TryInsert(existing);
        }

        return result;
    }

    internal DeclarationCollection EnsureUniqueNamed(DeclarationCollection a, PropertyCollection x)
    {
        if (x == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678594315));
        }

        string generated = GenerateName();
        string scoped = generated;
        // TryAdd returns false when the name is already in the index view. Each retry calls
        // GenerateName again, so the loop ends only once the generator yields an unused name.
        bool available = Attributes()
            .GetIndexView().TryAdd(generated);
        while (!available)
        {
            // Generate new name to resolve conflict.
            scoped = GenerateName();
            available = Attributes().GetIndexView().
                TryAdd(scoped);
        }

        // Create the resource mapping into the context, if it doesn't exist.
        ComponentList req = new ComponentList(new NamedToken(TagName()),
            new ElementName(scoped));
        // The key pairs this node's tag name with the chosen name. Reuse and insertion follow the
        // same rules as EnsureNamed.
        NodeReference found = x.GetItem(req, false);
        DeclarationCollection result;
        if (found != null)
        {
            if (a == null)
            {
                result = found.Children();
            }
            else
            {
                found.Children(a);
                result = a;
            }
        }
        else
        {
            result = a == null ? new DeclarationCollection() : a;
            found = new NodeReference(req, result);
            x.TryInsert(found);
        }

        return result;
    }

    internal void AddUniqueNamed(DeclarationCollection a, PropertyCollection x)
    {
        string generated = GenerateName();
        string scoped = generated;
        // Suffixes start at 2. For example, if the generated name is taken, it is formatted with
        // 2; if that is also taken, with 3, and so on.
        int index = 2;
        while (Attributes().GetIndexView().Contains(
            scoped))
        {
            scoped = string.Format(StringTable.Lookup(678594304), generated, index);
            index++;
        }

        ComponentList request = new ComponentList(new NamedToken(TagName()),
            new ElementName(scoped));
        // The same counter keeps rising while the collection already holds the key. The key's
        // argument is updated in place rather than rebuilt.
        while (x.GetKeyedItems().Contains(
            request))
        {
            // Generate new name to resolve conflict and try again.
            scoped = string.Format(StringTable.Lookup(678594304),
                generated, index);
            index++;
            request.SetArguments(
                new ElementName[] { new ElementName(scoped) });
        }

        // Unlike the Ensure helpers, the binding is added directly through GetKeyedItems().Add,
        // and the name is recorded in the index view only afterwards.
        NodeReference binding = new NodeReference(request, a);
        x.GetKeyedItems().
            Add(binding);
        Attributes().
            GetIndexView().TryAdd(scoped);
    }

    /// <summary>
    /// The explicit ICloneable implementation forwards to the subclass's Clone, so the boxed result
    /// is always a Node2.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Returns the tag name, the same value NodeName gives.
    /// </summary>
    public override string ToString()
    {
        return TagName();
    }
}
