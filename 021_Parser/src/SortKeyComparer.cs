/*
 * Orders RenderSettings by ascending GetOffsetY. A null argument throws ArgumentNullException
 * naming the first null one, and Instance provides a shared comparer.
 */
using System;
using System.Collections.Generic;

internal sealed class SortKeyComparer : IComparer<RenderSettings>
{
    public int Compare(RenderSettings a, RenderSettings s)
    {
        bool flag = a == null || s == null;
        if (flag)
        {
            throw new ArgumentNullException((a == null) ? ResourceStrings.GetString(844074771) : ResourceStrings.GetString(844074859));
        }

        var num = a.GetOffsetY().CompareTo(s.GetOffsetY());
        return num;
    }

    public static readonly SortKeyComparer Instance = new SortKeyComparer();
}
