/*
 * Base class for named nodes that carry raw values, an index list and a parent link.
 * InitializeWithValues stores the values and appends each non-empty formatted value to the given
 * name before handing it to the overridable Initialize. ResolveReferences and OnInsert are empty
 * hooks for subclasses. Equality and hashing use only the type name and the indices, so nodes of
 * the same type with equal indices compare equal whatever their names or values.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Globalization;

internal abstract class ValueNode
{
    protected string name;
    protected List<object> values;
    private ValueNode parent;
    /// <summary>
    /// Starts as an empty list, but SetIndices may replace it with null; Equals and GetHashCode
    /// both handle a null list.
    /// </summary>
    private List<int> indices = new List<int>();

    public abstract string GetTypeName();

    protected ValueNode()
    {
    }

    public List<int> GetIndices()
    {
        return indices;
    }

    public void SetIndices(List<int> value)
    {
        indices = value;
    }

    public string GetName()
    {
        return name;
    }

    public virtual string GetDescription()
    {
        return string.Empty;
    }

    internal ValueNode GetParent()
    {
        return parent;
    }

    internal void SetParent(ValueNode value)
    {
        parent = value;
    }

    public virtual void Initialize(string nodeName, List<int> nodeIndices, List<float> floatValues, List<string> stringValues)
    {
        name = nodeName;
        SetIndices(nodeIndices);
    }

    public virtual void ResolveReferences(Dictionary<int, ValueNode> nodes)
    {
    }

    public void InitializeWithValues(string nodeName, List<object> nodeValues, List<int> nodeIndices, List<float> floatValues, List<string> stringValues)
    {
        values = nodeValues;
        // Values are stored before Initialize runs, so an override can read them; the name it gets
        // already contains the formatted values.
        Initialize(AppendFormattedValues(nodeName, nodeValues), nodeIndices, floatValues, stringValues);
    }

    protected virtual string AppendFormattedValues(string text, List<object> items)
    {
        foreach (object item in items)
        {
            // Values whose formatted text is null or empty add nothing to the name.
            if (string.IsNullOrEmpty(FormatValue(item)))
            {
                continue;
            }
            text = text + string.Format(ResourceStrings2.GetString(-923309554), FormatValue(item));
        }
        return text;
    }

    protected virtual string FormatValue(object value)
    {
        if (value is Enum)
        {
            return EnumDescriptionHelper.GetDescriptionOrName(value as Enum);
        }
        if (value is int)
        {
            return FormatInt((int)value);
        }
        if (value is double)
        {
            return FormatDouble((double)value);
        }
        return value.ToString();
    }

    public static string FormatInt(int value)
    {
        return string.Format(ResourceStrings2.GetString(-923309549), value);
    }

    public static string FormatDouble(double value)
    {
        // Formats with a resource-given format and culture, then lowercases the result. If it
        // contains an exponent 'e', a resource string is inserted past the 'e' and the character
        // after it.
        string text = value.ToString(ResourceStrings2.GetString(-923327055), CultureInfo.GetCultureInfo(ResourceStrings2.GetString(-923326589))).ToLower();
        int exponentIndex = text.IndexOf('e');
        if (exponentIndex == -1)
        {
            return text;
        }
        return text.Insert(exponentIndex + 2, ResourceStrings2.GetString(-923332216));
    }

    public virtual void OnInsert(CadInsertObject insert)
    {
    }

    public override string ToString()
    {
        return name;
    }

    public virtual List<string> GetNameChunks()
    {
        // The name plus a resource suffix is cut into pieces of at most 255 characters.
        return SplitText(name + ResourceStrings2.GetString(-923331239), 255);
    }

    public override bool Equals(object obj)
    {
        ValueNode other = obj as ValueNode;
        if (other == null)
        {
            return false;
        }
        if (GetTypeName() != other.GetTypeName())
        {
            return false;
        }
        // Indices are compared in order with object.Equals; two null lists are equal.
        return SequenceEquals<int>(indices, other.indices);
    }

    public override int GetHashCode()
    {
        string typeName = GetTypeName();
        int hash = typeName == null ? 0 : typeName.GetHashCode();
        if (indices != null)
        {
            foreach (int index in indices)
            {
                // Hash grows as hash*31 + index and may wrap, matching Equals by using only the
                // type name and indices.
                hash = unchecked(hash * 31 + index);
            }
        }
        return hash;
    }

    internal static List<string> SplitText(string text, int chunkLength)
    {
        List<string> chunks = new List<string>();
        // A 600-character text with length 255 gives pieces of 255, 255 and 90; an empty text
        // gives an empty list.
        for (int i = 0; i < text.Length; i += chunkLength)
        {
            chunks.Add(text.Substring(i, Math.Min(chunkLength, text.Length - i)));
        }
        return chunks;
    }

    protected static bool SequenceEquals<T>(ICollection<T> first, ICollection<T> second)
    {
        // Catches the same list, and two nulls, before the null checks below.
        if ((object)first == (object)second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Count != second.Count)
        {
            return false;
        }
        IEnumerator<T> firstEnumerator = first.GetEnumerator();
        IEnumerator<T> secondEnumerator = second.GetEnumerator();
        while (firstEnumerator.MoveNext())
        {
            // Counts are already equal, so the second enumerator stays in step with the first.
            secondEnumerator.MoveNext();
            if (!object.Equals(firstEnumerator.Current, secondEnumerator.Current))
            {
                return false;
            }
        }
        return true;
    }
}
