/*
 * Reads a border string from a GCp placement and applies each number in it to the cells chosen by
 * the letter tokens before it. Tokens starting with 'c' or 't' set a two-bit mode and a bool array
 * of flags. Each number then applies the border through lCDiFN, lCDiFY, lCDiFM or lCDiFI and
 * clears the selection. If lCDiFg() is still null afterwards, a fallback border is set, and in one
 * branch some entries of t are reset.
 */
using System;

namespace ZenbeMex
{
    internal sealed class BorderGrid : lCD
    {
        public BorderGrid(int columns, int rows, byte direction) : base(columns, rows, direction)
        {
        }

        public BorderGrid(int columns, int rows, byte direction, GCp placement) : base(columns, rows, direction)
        {
            // A missing value is rejected before any tokenizing.
            string bordersString = placement.GCpiFt(YFP.O(-746274111));
            if (bordersString == null)
                throw new ArgumentException(YFP.O(-746274125));

            byte mode = 0;
            bool[] columnFlags = null, rowFlags = null;
            xFv.ayv tokens = new xFv.ayv(bordersString);
            while (tokens.m())
            {
                string item = tokens.n().ToLower();
                switch (item[0])
                {
                    case 'c':
                        rowFlags = lCD.y(item, this.c);
                        // Mode is a bit set: 1 after 'c', 2 after 't', and 3 once both are seen,
                        // so 't' then 'c' gives 2 then 3. Tokens are lowercased first, so 'C' and
                        // 'T' count as well.
                        mode = mode == 2 || mode == 3 ? (byte)3 : (byte)1;
                        break;

                    case 't':
                        columnFlags = lCD.y(item, this.v);
                        mode = mode == 1 || mode == 3 ? (byte)3 : (byte)2;
                        break;

                    default:
                        int border;
                        try
                        {
                            border = int.Parse(item);
                        }
                        catch (FormatException e)
                        {
                            throw new ArgumentException(YFP.O(-746274150) + item, e);
                        }
                        if (border <= 0f)
                            throw new ArgumentException(YFP.O(-746274199) + border.ToString());
                        // With mode 0 no selector came before the number, so lCDiFN gets it with
                        // no index; otherwise only indices whose flag is true get it.
                        if (mode == 0)
                        {
                            lCDiFN(border);
                        }
                        else if (mode == 2)
                        {
                            for (int i = columnFlags.Length - 1; i >= 0; i--)
                            {
                                if (columnFlags[i])
                                    lCDiFM(i, border);
                            }
                        }
                        else if (mode == 1)
                        {
                            for (int i = rowFlags.Length - 1; i >= 0; i--)
                            {
                                if (rowFlags[i])
                                    lCDiFY(i, border);
                            }
                        }
                        else
                        {
                            // Each (w, h) pair with both flags true gets a call, so 2 true column
                            // flags and 3 true row flags give 6 calls.
                            for (int w = columnFlags.Length - 1; w >= 0; w--)
                            {
                                for (int h = rowFlags.Length - 1; h >= 0; h--)
                                {
                                    if (columnFlags[w] && rowFlags[h])
                                        lCDiFI(w, h, border);
                                }
                            }
                        }
                        // Each selection serves one number only; a later number without new
                        // selectors falls back to mode 0.
                        mode = 0;
                        columnFlags = null;
                        rowFlags = null;
                        break;
                }
            }
            if (lCDiFg() == null)
            {
                int emptyCells = 0;
                for (int w = columns - 1; w >= 0; w--)
                {
                    for (int h = rows - 1; h >= 0; h--)
                        if (this.t[w][h] == 0)
                            emptyCells++;
                }
                if (emptyCells != 0)
                {
                    // If any of the columns-by-rows entries of t is zero, the fallback is parsed
                    // from the GCpiFv() value under the same key as the first lookup.
                    lCDiFN(int.Parse(placement.GCpiFv().GCpiFt(YFP.O(-746274111))));
                }
                else
                {
                    lCDiFN(lCDiFV(0, 0));
                    // With no zero entries, t[0][0] decides what is cleared: 2 zeroes each t[0][h]
                    // equal to 2 and nulls b[0], 1 zeroes each t[w][0] equal to 1 and nulls B[0],
                    // and 3 zeroes only t[0][0] and clears one entry of m.
                    switch (this.t[0][0])
                    {
                        case 2:
                            for (int h = rows - 1; h >= 0; h--)
                            {
                                if (this.t[0][h] == 2)
                                    this.t[0][h] = 0;
                            }
                            this.b[0] = null;
                            break;
                        case 1:
                            for (int w = columns - 1; w >= 0; w--)
                            {
                                if (this.t[w][0] == 1)
                                    this.t[w][0] = 0;
                            }
                            this.B[0] = null;
                            break;
                        case 3:
                            this.t[0][0] = 0;
                            this.m[YFP.O(-746234045)] = null;
                            break;
                    }
                }
            }
        }
    }
}
