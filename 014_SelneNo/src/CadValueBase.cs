/*
 * Base class for parsed values that keep raw text, a list of integers and, optionally, a list of
 * objects. Load stores the text and integers. The object overload first appends each formatted
 * object to the text and then calls the virtual Load. Equality and hashing depend only on the type
 * key and the integer sequence, never on the raw text. GetChunks splits the raw text plus a suffix
 * into pieces of at most 255 characters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Label]
internal abstract class CadValueBase
{
    protected string rawText;

    /// <summary>
    /// This list is returned and replaced by reference. Load stores the caller's list itself, so
    /// later changes the caller makes to it show up here.
    /// </summary>
    private List<int> intValues = new List<int>();

    protected List<object> valueObjects;

    public abstract string GetTypeKey();

    protected CadValueBase()
    {
    }

    public List<int> GetIntValues()
    {
        return intValues;
    }

    public void SetIntValues(List<int> values)
    {
        intValues = values;
    }

    public string GetRawText()
    {
        return rawText;
    }

    public virtual string GetExtraText()
    {
        return string.Empty;
    }

    public virtual void Load(string text, List<int> ints, List<float> floats, List<string> strings)
    {
        rawText = text;
        SetIntValues(ints);
    }

    public virtual void ResolveReferences(Dictionary<int, CadValueBase> valuesById)
    {
    }

    public void Load(string text, List<object> values, List<int> ints, List<float> floats, List<string> strings)
    {
        // valueObjects is assigned inside the argument list, before AppendValues runs and before
        // the virtual Load is called.
        Load(AppendValues(text, valueObjects = values), ints, floats, strings);
    }

    protected virtual string AppendValues(string text, List<object> values)
    {
        foreach (object item in values)
        {
            // Items that format to null or empty are skipped. FormatValue runs twice for each kept
            // item, and a null item throws NullReferenceException at value.ToString().
            if (!string.IsNullOrEmpty(FormatValue(item)))
            {
                text += string.Format(StringTable.GetString(1523000472), FormatValue(item));
            }
        }
        return text;
    }

    protected virtual string FormatValue(object value)
    {
        if (value is Enum)
        {
            return EnumDescriptions.GetDescriptionOrName(value as Enum);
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
        return string.Format(StringTable.GetString(1522679213), value);
    }

    public static string FormatDouble(double value)
    {
        string text = value.ToString(StringTable.GetString(1522679190), CultureInfo.GetCultureInfo(StringTable.GetString(1522949079))).ToLower();
        int exponentIndex = text.IndexOf('e');
        if (exponentIndex == -1)
        {
            return text;
        }
        // The insert goes at the index of 'e' plus 2, after the character that follows 'e'. For
        // "1.5e+5", 'e' is at index 3 and the insert lands at index 5, just before the exponent
        // digit.
        return text.Insert(exponentIndex + 2, StringTable.GetString(1522932355));
    }

    public virtual void Write(InsertEntity entity)
    {
    }

    public override string ToString()
    {
        return rawText;
    }

    public virtual List<string> GetChunks()
    {
        // A suffix is appended before splitting; a null rawText concatenates as empty.
        return SplitText(rawText + StringTable.GetString(1522679239));
    }

    public override bool Equals(object obj)
    {
        if (!(obj is CadValueBase other))
        {
            return false;
        }
        if (GetTypeKey() != other.GetTypeKey())
        {
            return false;
        }
        // Raw text is ignored here, so two values with the same type key and the same integers
        // compare equal.
        return SequencesEqual(intValues, other.intValues);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            string typeKey = GetTypeKey();
            int hash = typeKey != null ? typeKey.GetHashCode() : 0;
            if (intValues != null)
            {
                foreach (int value in intValues)
                {
                    // Kept consistent with Equals: ints [1,2] with type-key hash h give
                    // (h*31+1)*31+2, wrapping on overflow.
                    hash = hash * 31 + value;
                }
            }
            return hash;
        }
    }

    internal static List<string> SplitText(string text, int chunkSize = 255)
    {
        List<string> list = new List<string>();
        // For example, 600 characters give pieces of 255, 255 and 90; empty text gives an empty
        // list.
        for (int i = 0; i < text.Length; i += chunkSize)
        {
            list.Add(text.Substring(i, Math.Min(chunkSize, text.Length - i)));
        }
        return list;
    }

    protected static bool SequencesEqual<T>(ICollection<T> first, ICollection<T> second)
    {
        if (first == second)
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
            // The counts were already found equal, so the second enumerator always has an element
            // here.
            secondEnumerator.MoveNext();
            if (!object.Equals(firstEnumerator.Current, secondEnumerator.Current))
            {
                return false;
            }
        }
        return true;
    }
}
