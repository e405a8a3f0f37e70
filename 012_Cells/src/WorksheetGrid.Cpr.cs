/*
 * Orders strings first by length and then ordinally by their upper-cased forms, so "b" sorts
 * before "aa".
 */
using System;
using System.Collections;

internal sealed class LengthThenOrdinalComparer : IComparer
{
    int IComparer.Compare(Object x, Object y)
    {
        // Both arguments must be strings; a null or non-string argument becomes null and throws
        // NullReferenceException when its Length is read.
        string first = x as string, second = y as string; int retVal; retVal = first.Length.CompareTo(second.Length);
        if (retVal == 0)
            return string.CompareOrdinal(first.ToUpper(), second.ToUpper());
        else
            return retVal;
    }
}
