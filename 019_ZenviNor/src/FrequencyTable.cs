/*
 * Keeps adaptive character counts for symbol sets 1 to 1023. Each set has a count array and a
 * suffix-sum array whose entry i totals the counts of characters i and up, so entry 0 is the set's
 * total. Assign updates both arrays. BitAnd reads one count, BitOr the total below a character,
 * BitNot the set total, and FindSymbol maps a cumulative value back to a character.
 */
using System;

/// <summary>
/// Collects statistics about how many times symbols are used in each symbol set.
/// </summary>
internal sealed class FrequencyTable : IBitOps
{
    /// <summary>
    /// Per-set count of each character, grown on demand to character + 32 entries.
    /// </summary>
    private ushort[][] _renderSetSymbolCounts = new ushort[1024][];
    /// <summary>
    /// Per-set suffix sums of the counts; slot 0 is the set's total.
    /// </summary>
    private ushort[][] _SymbolSetSymbolCounts = new ushort[1024][];

    public FrequencyTable()
    {
    }

    public void Assign(uint symbolset, uint character)
    {
        if ((symbolset >= 1024) || (symbolset == 0))
        {
            return;
        }

        if (character >= 65535)
        {
            return;
        }

        ushort[] scount = this._SymbolSetSymbolCounts[symbolset];
        ushort[] ecount = this._renderSetSymbolCounts[symbolset];

        // A new set starts with character 0 counted once in both arrays. A grown set copies its
        // old entries, and the added zeros keep the suffix sums valid. For example, a first
        // Assign(5, 3) leaves counts [1,0,0,1] and sums [2,1,1,1].
        if (scount == null || scount.Length <= character)
        {
            scount = new ushort[character + 32];

            ecount = new ushort[character + 32];

            if (scount != null && ecount != null)
            {
                if (this._SymbolSetSymbolCounts[symbolset] == null)
                {
                    this._SymbolSetSymbolCounts[symbolset] = scount;
                    this._SymbolSetSymbolCounts[symbolset][0] = 1;
                    this._renderSetSymbolCounts[symbolset] = ecount;
                    this._renderSetSymbolCounts[symbolset][0] = 1;
                }
                else
                {
                    this._SymbolSetSymbolCounts[symbolset].CopyTo(scount, 0);
                    this._renderSetSymbolCounts[symbolset].CopyTo(ecount, 0);
                }
            }
            this._SymbolSetSymbolCounts[symbolset] = scount;
            this._renderSetSymbolCounts[symbolset] = ecount;
        }

        // At a total of 8191 every count is halved (1 becomes 0) and the suffix sums are rebuilt
        // from the end. Character 0 then gets one back, which keeps the ushort totals far below
        // overflow.
        if (scount[0] >= 8191)
        {
            int i = scount.Length;
            ushort sum = 0;

            while (--i >= 0)
            {
                ecount[i] >>= 1;
                sum += ecount[i];
                scount[i] = sum;
            }

            ++ecount[0];
            ++scount[0];
        }

        ++ecount[character];
        // Adding one to every suffix sum up to character keeps slot i equal to the counts of
        // characters i and up.
        for (int i = 0; i <= character; ++i)
        {
            ++scount[i];
        }
    }

    public uint BitAnd(uint symbolset, uint character)
    {
        uint rc = 1;

        if (symbolset < 1024 && symbolset != 0)
        {
            rc = 0;
            if (this._renderSetSymbolCounts[(int)symbolset] != null && character < this._renderSetSymbolCounts[(int)symbolset].Length)
            {
                rc = this._renderSetSymbolCounts[(int)symbolset][character];
            }
            else if (character == 0)
            {
                rc = 1;
            }
        }

        return rc;
    }

    /// <summary>
    /// Cumulative count of the characters below character: the total minus its suffix sum. Sums
    /// [6,5,2] give 0, 1 and 4 for characters 0 to 2; past the array the result is the total.
    /// </summary>
    public uint BitOr(uint symbolset, uint character)
    {
        uint r = character - 1;

        if (symbolset < 1024 && symbolset != 0)
        {
            r = 0;
            if (this._SymbolSetSymbolCounts[symbolset] != null)
            {
                if (character < this._SymbolSetSymbolCounts[symbolset].Length)
                {
                    r = (uint)this._SymbolSetSymbolCounts[symbolset][0] - (uint)this._SymbolSetSymbolCounts[symbolset][character];
                }
                else
                {
                    r = this._SymbolSetSymbolCounts[symbolset][0];
                }
            }
        }

        return r;
    }

    /// <summary>
    /// Out-of-range sets give 256 for set 0, symbolset − 1024 above 1024, and 1 for exactly 1024.
    /// </summary>
    public uint BitNot(uint symbolset)
    {
        if (symbolset < 1024 && symbolset != 0)
        {
            uint rc = 1;

            if (this._SymbolSetSymbolCounts[symbolset] != null)
            {
                rc = this._SymbolSetSymbolCounts[symbolset][0];
            }

            return rc;
        }
        else if (symbolset == 0)
        {
            return 256;
        }
        else if (symbolset > 1024)
        {
            return symbolset - 1024;
        }

        return 1;
    }

    /// <summary>
    /// Returns the last character whose cumulative low bound does not exceed probability, so bounds
    /// 0, 1, 4 with probability 3 give 1. A missing set, a zero probability or one above the total
    /// returns 0; an out-of-range set returns probability itself.
    /// </summary>
    public uint FindSymbol(uint symbolset, uint probability)
    {
        uint r = 0;

        if (symbolset < 1024 && symbolset != 0)
        {
            if (this._SymbolSetSymbolCounts[symbolset] == null || probability == 0 ||
                this._SymbolSetSymbolCounts[symbolset][0] < probability)
            {
                return r;
            }

            for (uint i = 0; i < this._SymbolSetSymbolCounts[symbolset].Length; ++i)
            {
                if (BitOr(symbolset, i) > probability)
                {
                    return r;
                }
                r = i;
            }

            return r;
        }
        r = probability;

        return r;
    }
}
