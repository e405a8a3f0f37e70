/*
 * Orders strings without regard to case, one character at a time. ASCII pairs are folded by
 * flipping the case bit, and other pairs by invariant upper-casing and then lower-casing. If one
 * string is a prefix of the other, the shorter one sorts first.
 */
using System;
using System.Collections;

internal sealed class CaseFoldingComparer : IComparer
{
    public static readonly IComparer Instance = new CaseFoldingComparer();

    public int Compare(Object x, Object y)
    {
        // The same reference, including two nulls, is equal, and null sorts before any string. A
        // non-string argument throws InvalidCastException at the casts.
        if (x == y)
        {
            return 0;
        }
        if (x == null)
        {
            return -1;
        }
        if (y == null)
        {
            return 1;
        }

        int i;
        int ox;

        String sx = (String)x;
        String sy = (String)y;

        int lenx = sx.Length;
        int leny = sy.Length;

        for (i = 0, ox = 0; i < lenx && ox < leny; i++, ox++)
        {
            char cx = sx[i];
            char cy = sy[ox];

            // Both chars are below 128. XOR with 32 maps 'a'..'z' onto 'A'..'Z', e.g. 'b' (98)
            // becomes 'B' (66).
            if (((cx | cy) & ~127) == 0)
            {
                if (cx >= 'a' && cx <= 'z')
                {
                    cx ^= (char)('A' ^ 'a');
                }
                if (cy >= 'a' && cy <= 'z')
                {
                    cy ^= (char)('A' ^ 'a');
                }
                if (cx != cy)
                {
                    return cx - cy;
                }
            }
            else
            {
                if (cx != cy)
                {
                    cx = CharCaseHelper.ToUpperInvariantChar(cx);
                    cy = CharCaseHelper.ToUpperInvariantChar(cy);
                    if (cx != cy)
                    {
                        cx = CharCaseHelper.ToLowerInvariantChar(cx);
                        cy = CharCaseHelper.ToLowerInvariantChar(cy);

                        if (cx != cy)
                        {
                            return cx - cy;
                        }
                    }
                }
            }
        }
        // A common prefix is ordered by length, e.g. "abc" against "ABCD" gives -1.
        return lenx - leny;
    }
}
