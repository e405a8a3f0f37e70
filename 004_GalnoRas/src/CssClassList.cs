/*
 * Reads and edits the "class" entry of a wrapped attribute collection, as a count, the full value,
 * the first name not excluded, and membership, add and remove operations. Every public method
 * looks up the entry again through GetClassAttribute, and nothing is cached. Reads can therefore
 * change the collection: a plain "class" entry is swapped in place for a CssClassList3, or removed
 * when its value is blank.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal struct CssClassList
{
    private readonly NamedItemCollection2 attributes;

    internal CssClassList(NamedItemCollection2 attributes)
    {
        this.attributes = attributes;
    }

    /// <summary>
    /// Finds the first entry whose GetValueText equals "class", ignoring case. An entry that is
    /// already a CssClassList3 is returned as is; any other match is replaced at the same index by
    /// a CssClassList3 built from its value. For example, [id, CLASS=""] becomes [id] and the
    /// method returns null.
    /// </summary>
    private CssClassList3 GetClassAttribute()
    {
        CssClassList3 classAttribute = null;
        for (int i = 0; i < attributes.Count; i++)
        {
            IEquatableCssValue attribute = ((Collection<IEquatableCssValue>)attributes)[i];
            if (attribute.GetValueText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                classAttribute = attribute as CssClassList3;
                if (classAttribute != null)
                {
                    break;
                }
                attributes.RemoveAt(i);
                if (TextDirectionAlt.IsBlank(attribute.GetValue()))
                {
                    classAttribute = null;
                    break;
                }
                classAttribute = new CssClassList3(attribute.GetValue(), false);
                attributes.Insert(i, classAttribute);
                break;
            }
        }
        return classAttribute;
    }

    public CssClassList3 FindClassAttribute()
    {
        return GetClassAttribute();
    }

    public int GetClassCount()
    {
        CssClassList3 classAttribute = GetClassAttribute();
        if (classAttribute == null)
        {
            return 0;
        }
        return classAttribute.GetCount();
    }

    /// <summary>
    /// Removes only the first "class" entry and puts the new one at that same index, so attribute
    /// order is kept. If there was no "class" entry, the new one is appended; if classAttribute is
    /// null, the call only removes.
    /// </summary>
    public void SetClassAttribute(CssClassList3 classAttribute)
    {
        int position = -1;
        for (int i = 0; i < attributes.Count; i++)
        {
            if (((Collection<IEquatableCssValue>)attributes)[i].GetValueText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                position = i;
                attributes.RemoveAt(i);
                break;
            }
        }
        if (classAttribute != null)
        {
            if (position > -1)
            {
                attributes.Insert(position, classAttribute);
                return;
            }
            attributes.Add(classAttribute);
        }
    }

    /// <summary>
    /// Returns the whole value text, which may hold several names, rather than a single class.
    /// </summary>
    public string GetClassName(bool throwIfMissing)
    {
        CssClassList3 classAttribute = GetClassAttribute();
        if (classAttribute == null)
        {
            if (!throwIfMissing)
            {
                return null;
            }
            throw new KeyNotFoundException("This attribute collection doesn't contain a 'class' attribute, so cannot return the class name(s)");
        }
        return classAttribute.GetValue();
    }

    /// <summary>
    /// Each failure case throws its own message or returns null: no attribute, an attribute with
    /// zero names, or every name excluded.
    /// </summary>
    public string GetClassNameExcluding(bool throwIfMissing, string[] excludedNames)
    {
        CssClassList3 classAttribute = GetClassAttribute();
        if (classAttribute == null)
        {
            if (throwIfMissing)
            {
                throw new InvalidOperationException("This attribute collection doesn't contain a 'class' attribute");
            }
            return null;
        }
        if (classAttribute.GetCount() == 0)
        {
            if (throwIfMissing)
            {
                throw new InvalidOperationException("This attribute collection contains a 'class' attribute, but it has an empty value");
            }
            return null;
        }
        string className = classAttribute.GetFirstNotExcluded(false, excludedNames);
        if (className == null)
        {
            if (throwIfMissing)
            {
                throw new InvalidOperationException(string.Format("'class' attribute contains {0} class names, but all of them are present in the exclusion list", classAttribute.GetCount()));
            }
            return null;
        }
        return className;
    }

    public bool HasClass(string className)
    {
        if (TextDirectionAlt.IsBlank(className))
        {
            throw new ArgumentException("Specified class name is invalid", "className");
        }
        CssClassList3 classAttribute = GetClassAttribute();
        if (classAttribute == null)
        {
            return false;
        }
        return classAttribute.Contains(className);
    }

    /// <summary>
    /// With no existing attribute, a new one holding just this name is created and true is
    /// returned. Otherwise the result is whatever CssClassList3.Add reports.
    /// </summary>
    public bool AddClass(string className)
    {
        if (TextDirectionAlt.IsBlank(className))
        {
            throw new ArgumentException(string.Format("Specified class name '{0}' is invalid", className), "className");
        }
        CssClassList3 classAttribute = GetClassAttribute();
        if (classAttribute == null)
        {
            SetClassAttribute(new CssClassList3(className, false));
            return true;
        }
        return classAttribute.Add(className);
    }

    /// <summary>
    /// Removes the first matching entry directly, without the normalization done by
    /// GetClassAttribute.
    /// </summary>
    public bool RemoveClass()
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (((Collection<IEquatableCssValue>)attributes)[i].GetValueText().Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                attributes.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
