/*
 * Stores one value and one flag word per property index of a style resolver. Each flag word uses
 * three bits: marked (1), hidden (2) and locked (4). Each setter sets or clears only its own bit.
 * ToString lists each non-null value with its property name and resource-string separators, plus
 * an extra suffix for marked entries.
 */
using System.Text;

internal sealed class ObjectFlagTable
{
    private CodedValue[] values;

    private short[] flags;

    private StyleResolver resolver;

    internal ObjectFlagTable(StyleResolver styleResolver)
    {
        resolver = styleResolver;
        // One slot more than the property count, so indices 0 through the property count are all
        // valid; a higher index throws from the array.
        int num = styleResolver.GetPropertyCount() + 1;
        values = new CodedValue[num];
        flags = new short[num];
    }

    public CodedValue GetObject(int index)
    {
        return values[index];
    }

    public void SetObject(int index, CodedValue value)
    {
        values[index] = value;
    }

    public bool IsMarked(int index)
    {
        return (flags[index] & 1) != 0;
    }

    public void SetMarked(int index, bool value)
    {
        if (value)
        {
            flags[index] |= 1;
        }
        else
        {
            // -2 has every bit set except bit 0, so clearing the mark leaves hidden and locked
            // intact; -3 and -5 below do the same for bits 1 and 2.
            flags[index] &= -2;
        }
    }

    public bool IsHidden(int index)
    {
        return (flags[index] & 2) != 0;
    }

    public void SetHidden(int index, bool value)
    {
        if (value)
        {
            flags[index] |= 2;
        }
        else
        {
            flags[index] &= -3;
        }
    }

    public bool IsLocked(int index)
    {
        return (flags[index] & 4) != 0;
    }

    public void SetLocked(int index, bool value)
    {
        if (value)
        {
            flags[index] |= 4;
        }
        else
        {
            flags[index] &= -5;
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            CodedValue value = values[i];
            // Null slots are skipped, so their flags never appear in the text.
            if (value != null)
            {
                stringBuilder.Append(resolver.GetPropertyName(i));
                stringBuilder.Append(ResourceStrings2.GetString(-923505165));
                stringBuilder.Append(value);
                if (IsMarked(i))
                {
                    stringBuilder.Append(ResourceStrings2.GetString(-923509576));
                }
                stringBuilder.Append(ResourceStrings2.GetString(-923505158));
            }
        }
        return stringBuilder.ToString();
    }
}
