/*
 * Holds a grid template, a flags word and two arrays behind get/set pairs, and gives the group
 * value equality. Setters store the given references as-is, so callers that mutate an array
 * afterwards change this object's state. Equals and GetHashCode both cover base state and all four
 * members.
 */
using System;

internal sealed class EquatableGroup : StyleBase2
{
    private GridBox template;

    private uint flags;

    private IntegerPoint[] items;

    private FlagKind[] values;

    internal GridBox GetTemplate()
    {
        return template;
    }

    internal void SetTemplate(GridBox value)
    {
        template = value;
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    internal IntegerPoint[] GetItems()
    {
        return items;
    }

    internal void SetItems(IntegerPoint[] value)
    {
        items = value;
    }

    internal FlagKind[] GetValues()
    {
        return values;
    }

    internal void SetValues(FlagKind[] value)
    {
        values = value;
    }

    protected bool MembersEqual(EquatableGroup other)
    {
        // Arrays compare by content here, and GetHashCode hashes them by content as well.
        if (IsSameAs(other) && object.Equals(template, other.template) && flags == other.flags && TextLayout2.ArraysEqual(items, other.items))
        {
            return TextLayout2.ArraysEqual(values, other.values);
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // obj is typed object, so this is a reference check that skips member comparison.
        if (this == obj)
        {
            return true;
        }
        // An exact runtime-type match is required, so objects of another type are never equal even
        // with matching fields.
        if (((object)obj).GetType() != GetType())
        {
            return false;
        }
        return MembersEqual((EquatableGroup)obj);
    }

    public override int GetHashCode()
    {
        int num = base.GetHashCode() * 397;
        // Each step multiplies the running value by 397 and XORs in the next member; a null
        // template contributes 0. Casting flags to int reinterprets values above int.MaxValue as
        // negative.
        return (((num ^ ((template != null) ? template.GetHashCode() : 0)) * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(items)) * 397 ^ ArrayHelper.GetArrayHashCode(values);
    }
}
