/*
 * Static wrappers over System.Environment and the non-generic collections, so callers get an IList
 * or IDictionary without naming ArrayList or Hashtable. The newline string is read once, when the
 * class is first used. Reading an environment variable turns a security exception into null, so a
 * denied read looks the same as an absent variable.
 */
using System;

#pragma warning disable
internal sealed class EnvironmentHelpers
{
    /// <summary>
    /// Captured at type initialization, so every later read returns the same string.
    /// </summary>
    internal static readonly string NewLine = GetNewLineType();

    private static string GetNewLineType()
    {
        return Environment.NewLine;
    }

    internal static int CompareIgnoreCase(string left, string right)
    {
        // The true argument makes the comparison ignore case using the current culture. The sign
        // of the result follows string.Compare: negative, zero or positive.
        return string.Compare(left, right, true);
    }

    internal static string GetEnvironmentVariableOrNull(string variable)
    {
        string result;

        // Environment.GetEnvironmentVariable returns null for an unset variable, so a null result
        // covers both the unset and the denied case.
        try
        {
            result = Environment.GetEnvironmentVariable(variable);
        }
        catch (System.Security.SecurityException)
        {
            result = null;
        }

        return result;
    }

    internal static Exception CreateNotImplemented(string message)
    {
        return new NotImplementedException(message);
    }

    internal static System.Collections.IList NewList()
    {
        return new System.Collections.ArrayList();
    }

    internal static System.Collections.IList NewListWithCapacity(int initialCapacity)
    {
        return new System.Collections.ArrayList(initialCapacity);
    }

    internal static System.Collections.IList ListFromCollection(System.Collections.ICollection collection)
    {
        // ArrayList copies the elements, so later changes to the source collection do not show in
        // the returned list.
        return new System.Collections.ArrayList(collection);
    }

    /// <summary>
    /// Works for any IEnumerable, including one without a Count, by adding items one at a time in
    /// enumeration order.
    /// </summary>
    internal static System.Collections.IList ToArrayList(System.Collections.IEnumerable enumerable)
    {
        var result = new System.Collections.ArrayList();

        foreach (object obj in enumerable)
        {
            result.Add(obj);
        }

        return result;
    }

    internal static System.Collections.IDictionary NewHashtable()
    {
        return new System.Collections.Hashtable();
    }

    internal static System.Collections.IDictionary NewHashtableWithCapacity(int initialCapacity)
    {
        return new System.Collections.Hashtable(initialCapacity);
    }

    internal static System.Collections.IDictionary HashtableFromDictionary(System.Collections.IDictionary dict)
    {
        return new System.Collections.Hashtable(dict);
    }
}
