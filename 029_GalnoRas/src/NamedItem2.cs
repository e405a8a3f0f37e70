/*
 * A NamedItem whose text form comes from a formatted table entry holding the label, plus a second
 * entry when the item is not optional.
 */
using System;

internal sealed class NamedItem2 : NamedItem
{
    internal NamedItem2(StringSlice source, LayoutNode2 owner, string name, Boolean important) : base(source, owner, name, important)
    {
    }

    public override string ToString()
    {
        return String.Format(StringTable.Lookup(678623754), GetLabel(), (IsOptional() ? String.Empty : StringTable.Lookup(678447668)));
    }

    public Boolean TryRename(string name)
    {
        // Accepts only a name that differs from the label in letter case alone. For example, label
        // "Foo" with name "FOO" is renamed, while "Foo" itself or "Bar" returns false.
        if (String.Equals(GetLabel(), name, StringComparison.OrdinalIgnoreCase) && 
            !String.Equals(GetLabel(), name, StringComparison.Ordinal))
        {                
            label = name;
            return true;
        }

        return false;
    }
}
