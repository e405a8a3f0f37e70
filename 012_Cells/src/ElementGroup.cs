/*
 * Holds an ordered collection of child items as one group node and reads a leading name from it.
 * ReadLeadingText and HasMarker both look for a first item that is a name whose base name is
 * "xml:space". FindGroup calls ReadLeadingText on each direct child group to find one by name.
 * Equality and hashing both combine the base content with the item collection, so the two stay
 * consistent.
 */
using System;
using System.Text;

internal sealed class ElementGroup : CollectionItem2
{
    private readonly ItemCollection17 items = new ItemCollection17();

    internal ElementGroup() : base(IdentityKind.Group)
    {
    }

    internal ItemCollection17 GetItems()
    {
        return items;
    }

    internal ItemCollection17 GetItemsSnapshot()
    {
        return items;
    }

    /// <summary>
    /// Returns null when the group is empty or its first item is not a name. If the first name is
    /// "xml:space" and a second name follows, the second name is returned. Otherwise the first
    /// name's own text is returned, which may be "xml:space" itself.
    /// </summary>
    internal string ReadLeadingText()
    {
        if (items.Count > 0)
        {
            CollectionItem2 first = items[0];
            if (IdentityKind.Name == first.buux())
            {
                VersionedName text = (VersionedName) first;
                if ("xml:space".Equals(text.GetBaseName()))
                {
                    if (items.Count > 1)
                    {
                        CollectionItem2 second = items[1];
                        if (IdentityKind.Name == second.buux())
                        {
                            return ((VersionedName) second).GetBaseName();
                        }
                    }
                }

                return text.GetBaseName();
            }
        }

        return null;
    }

    internal bool HasMarker()
    {
        if (items.Count > 0)
        {
            CollectionItem2 first = items[0];
            if (IdentityKind.Name == first.buux())
            {
                VersionedName text = (VersionedName) first;
                if ("xml:space".Equals(text.GetBaseName()))
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal ElementGroup FindGroup(string name)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException("name");
        }

        // Only direct children are searched, not nested groups, and the first match is returned. A
        // group whose leading text is null never matches, because name is checked to be non-null.
        foreach (CollectionItem2 item in items)
        {
            if (IdentityKind.Group != item.buux())
            {
                continue;
            }

            ElementGroup group = (ElementGroup) item;
            if (name.Equals(group.ReadLeadingText()))
            {
                return group;
            }
        }

        return null;
    }

    public override string ToString()
    {
        // Shows the count and at most three items. With items a, b, c, d the text ends ": a, b,
        // ... {d]}", and with a, b, c it ends ": a, b, c]}". An empty group gets no item list and
        // no closing square bracket.
        System.Text.StringBuilder builder = new System.Text.StringBuilder("gky{v=[");
        int n = items.Count;
        builder.Append(n);
        builder.Append(" object(s)");
        if (n > 0)
        {
            builder.Append(": ");
            builder.Append(items[0]);
            if (n > 1)
            {
                builder.Append(", ");
                builder.Append(items[1]);
                if (n > 2)
                {
                    builder.Append(", ");
                    if (n > 3)
                    {
                        builder.Append("... {");
                    }

                    builder.Append(items[n - 1]);
                }
            }

            builder.Append(']');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected override void AcceptVisitor(IVisitor visitor)
    {
        visitor.agdk(this);
    }

    protected override bool ContentEquals(object obj)
    {
        ElementGroup n = obj as ElementGroup;
        if (n != null)
        {
            if (base.ContentEquals(obj))
            {
                return items.Equals(n.items);
            }
        }

        return false;
    }

    protected override int ComputeContentHash()
    {
        return HashCombiner.Combine2(base.ComputeContentHash(), items);
    }
}
