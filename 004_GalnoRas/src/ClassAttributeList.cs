/*
 * Reads and edits the "class" entry of an attribute collection, matching entries whose text equals
 * "class" in any letter case. FindClassAttribute is the lookup that the read and add paths share.
 * It takes the first match only. When that entry is not yet a CssClassList2, it swaps the entry in
 * place for one parsed from its value, or drops the entry if that value is blank. Reads can
 * therefore change the collection, while SetClassAttribute and RemoveClassAttribute work on the
 * raw entries without that conversion.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

internal struct ClassAttributeList
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AttributeCollection2 attributes;

    internal ClassAttributeList(AttributeCollection2 attributes)
    {
        this.attributes = attributes;
    }

    /// <summary>
    /// Returns null both when no entry matches and when the matching entry held only white space;
    /// in the second case the entry has already been removed from the collection.
    /// </summary>
    private CssClassList2 FindClassAttribute()
    {
        CssClassList2 classList = null;
        for (int i = 0; i < attributes.Count; i++)
        {
            IPrintable attribute = ((Collection<IPrintable>)attributes)[i];
            if (attribute.ToText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                classList = attribute as CssClassList2;
                if (classList == null)
                {
                    ((Collection<IPrintable>)attributes).RemoveAt(i);
                    if (TextDirectionHelper.IsWhiteSpaceOnly(attribute.GetValue()))
                    {
                        classList = null;
                        break;
                    }
                    // Inserting at the old index keeps the converted entry in the same place among
                    // the other attributes.
                    classList = new CssClassList2(attribute.GetValue(), false);
                    ((Collection<IPrintable>)attributes).Insert(i, classList);
                }
                break;
            }
        }
        return classList;
    }

    public CssClassList2 GetClassAttribute()
    {
        return FindClassAttribute();
    }

    public int CountClassNames()
    {
        CssClassList2 classList = FindClassAttribute();
        if (classList == null)
        {
            return 0;
        }
        return classList.Count();
    }

    /// <summary>
    /// Replaces the first "class" entry at its old position, or appends when none existed; a null
    /// value only removes it. Any later duplicate "class" entries are left alone.
    /// </summary>
    public void SetClassAttribute(CssClassList2 value)
    {
        int num = -1;
        for (int i = 0; i < attributes.Count; i++)
        {
            if (((Collection<IPrintable>)attributes)[i].ToText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                num = i;
                ((Collection<IPrintable>)attributes).RemoveAt(i);
                break;
            }
        }
        if (value == null)
        {
            return;
        }
        if (num > -1)
        {
            ((Collection<IPrintable>)attributes).Insert(num, value);
        }
        else
        {
            ((Collection<IPrintable>)attributes).Add(value);
        }
    }

    public string GetClassName(bool throwExceptionIfNotExists)
    {
        CssClassList2 classList = FindClassAttribute();
        if (classList == null)
        {
            if (!throwExceptionIfNotExists)
            {
                return null;
            }
            throw new System.Collections.Generic.KeyNotFoundException("This attribute collection doesn't contain a 'class' attribute, so cannot return the class name(s)");
        }
        return classList.GetValue();
    }

    /// <summary>
    /// Separates three empty cases, each of which throws InvalidOperationException or returns null
    /// according to the flag: no attribute, an attribute with zero class names, and every name
    /// present in exclusions.
    /// </summary>
    public string GetClassNameExcluding(bool throwExceptionIfEmpty, string[] exclusions)
    {
        CssClassList2 classList = FindClassAttribute();
        if (classList == null)
        {
            if (throwExceptionIfEmpty)
            {
                throw new InvalidOperationException("This attribute collection doesn't contain a 'class' attribute");
            }
            return null;
        }
        if (classList.Count() == 0)
        {
            if (throwExceptionIfEmpty)
            {
                throw new InvalidOperationException("This attribute collection contains a 'class' attribute, but it has an empty value");
            }
            return null;
        }
        string text = classList.GetFirstExcluding(false, exclusions);
        if (text == null)
        {
            if (throwExceptionIfEmpty)
            {
                throw new InvalidOperationException($"'class' attribute contains {classList.Count()} class names, but all of them are present in the exclusion list");
            }
            return null;
        }
        return text;
    }

    /// <summary>
    /// Blank names are rejected before any lookup, so the argument check fires even when the
    /// collection has no class attribute.
    /// </summary>
    public bool HasClassName(string className)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(className))
        {
            throw new ArgumentException("Specified class name is invalid", "className");
        }
        CssClassList2 classList = FindClassAttribute();
        if (classList == null)
        {
            return false;
        }
        return classList.Contains(className);
    }

    /// <summary>
    /// When no class attribute exists, a new one holding just this name is added and true is
    /// returned; otherwise the result is whatever CssClassList2.Add reports.
    /// </summary>
    public bool AddClassName(string className)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(className))
        {
            throw new ArgumentException(string.Format("Specified class name '{0}' is invalid", className), "className");
        }
        CssClassList2 classList = FindClassAttribute();
        if (classList == null)
        {
            SetClassAttribute(new CssClassList2(className, false));
            return true;
        }
        return classList.Add(className);
    }

    /// <summary>
    /// Removes only the first matching entry and reports whether one was found; unlike
    /// FindClassAttribute it never parses or checks the value.
    /// </summary>
    public bool RemoveClassAttribute()
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (((Collection<IPrintable>)attributes)[i].ToText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                ((Collection<IPrintable>)attributes).RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
