/*
 * Orders TreeNode3 objects ascending by azwk(), returning 0 for equal values; arguments of any
 * other type throw InvalidCastException.
 */
using System;
using System.Collections;

internal sealed class NodeComparer : System.Collections.IComparer
{
    #region IComparer 成员

    public int Compare(Object x, Object y)
    {
        TreeNode3 first = (TreeNode3)x;
        TreeNode3 second = (TreeNode3)y;

        if (first.azwk() > second.azwk())
        {
            return 1;
        }
        else if (first.azwk() < second.azwk())
        {
            return -1;
        }
        return 0;
    }

    #endregion
}
