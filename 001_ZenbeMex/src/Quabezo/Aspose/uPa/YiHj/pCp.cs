/*
 * Builds an lCD from a spec read through the GCp argument and answers queries about the values it
 * stores. The constructor reads tokens from the spec. Tokens starting with 't' or 'c' pick index
 * flag arrays, and each value token that follows is stored either on the whole object or on the
 * picked entries. The selection then resets. If no whole-object value results, one is filled in
 * afterwards. The bool methods compare stored values with fixed strings.
 */
namespace Quabezo.Aspose.uPa.YiHj
{
sealed class pCp : lCD
{
    public pCp(int d, int v, byte c) : base(d, v, c) { }

    public pCp(int d, int v, byte c, GCp t) : base(d, v, c)
    {
        // With no spec, only a whole-object value is set. It is chosen by the same GCp boolean
        // option that later limits which values are allowed.
        string spec = t.GCpiFt(YFP.O(-746273863));
        if (spec == null)
        {
            if (t.GCpiFn(YFP.O(-746238688)))
            {
                lCDiFN(YFP.O(-746228255));
            }
            else
            {
                lCDiFN(YFP.O(-746228288));
            }
            return;
        }

        xFv.ayv tokenizer = new xFv.ayv(spec);
        // mode records the pending selection: 0 for none, 1 for a 'c' token only, 2 for a 't'
        // token only, and 3 for both.
        byte mode = 0;
        bool[] firstFlags = null;
        bool[] secondFlags = null;
        while (tokenizer.m())
        {
            // Tokens are lowercased before dispatch on their first letter, and value checks apply
            // ToUpper to both sides, so matching ignores case.
            string token = tokenizer.n().ToLower();
            switch (token[0])
            {
            case 'c':
                secondFlags = lCD.y(token, this.c);
                if (mode == 2 || mode == 3)
                {
                    mode = 3;
                }
                else
                {
                    mode = 1;
                }
                break;
            case 'd':
            case 'r':
            case 'e':
            // A token starting with d, r or e passes only if it is one of three exact values;
            // otherwise it throws like an unknown token.
            if (!token.ToUpper().Equals(YFP.O(-746228255).ToUpper()) && !token.ToUpper().Equals(YFP.O(-746228270).ToUpper()) && !token.ToUpper().Equals(YFP.O(-746228288).ToUpper()))
            {
                throw new System.ArgumentException(YFP.O(-746273875) + token);
            }
            // When the GCp option is on, only the first of the three values is accepted and the
            // other two throw.
            if (t.GCpiFn(YFP.O(-746238688)))
            {
                if (token.ToUpper().Equals(YFP.O(-746228270).ToUpper()) || token.ToUpper().Equals(YFP.O(-746228288).ToUpper()))
                {
                    throw new System.ArgumentException(YFP.O(-746273933));
                }
            }

            // Example: a 't' token sets mode 2 and a following 'c' token raises it to 3. The next
            // value then goes through lCDiFI to every (i, j) pair where both flag arrays are true.
            // A value with no preceding selection goes to lCDiFN.
            if (mode == 0)
            {
                lCDiFN(token);
            }
            else if (mode == 2)
            {
                for (int i = firstFlags.Length - 1; i >= 0; i--)
                {
                    if (firstFlags[i])
                    {
                        lCDiFM(i, token);
                    }
                }
            }
            else if (mode == 1)
            {
                for (int j = secondFlags.Length - 1; j >= 0; j--)
                {
                    if (secondFlags[j])
                    {
                        lCDiFY(j, token);
                    }
                }
            }
            else
            {
                for (int i = firstFlags.Length - 1; i >= 0; i--)
                {
                    for (int j = secondFlags.Length - 1; j >= 0; j--)
                    {
                        if (firstFlags[i] && secondFlags[j])
                        {
                            lCDiFI(i, j, token);
                        }
                    }
                }
            }
            // Clearing here makes each selection apply to exactly one value token.
            mode = 0;
            firstFlags = null;
            secondFlags = null;
            break;
            case 't':
                firstFlags = lCD.y(token, this.v);
                if (mode == 1)
                {
                    mode = 3;
                }
                else
                {
                    mode = 2;
                }
                break;
            default:
                throw new System.ArgumentException(YFP.O(-746273875) + token);
            }
        }

        // If parsing left no whole-object value, one is derived here. Any zero cell in t selects
        // the option-dependent fallback; otherwise the value at (0, 0) is promoted.
        if (lCDiFg() == null)
        {
            int unsetCount = 0;
            for (int i = d - 1; i >= 0; i--)
            {
                for (int j = v - 1; j >= 0; j--)
                {
                    if (this.t[i][j] == 0)
                    {
                        unsetCount++;
                    }
                }
            }
            if (unsetCount != 0)
            {
                if (t.GCpiFn(YFP.O(-746238688)))
                {
                    lCDiFN(YFP.O(-746228255));
                }
                else
                {
                    lCDiFN(YFP.O(-746228288));
                }
                return;
            }

            lCDiFN(lCDiFV(0, 0));

            // The marker in t[0][0] decides what is cleared after the promotion: row-0 cells
            // marked 2 and b[0], column-0 cells marked 1 and B[0], or t[0][0] and an m entry.
            switch (this.t[0][0])
            {
            case 2:
                for (int j = v - 1; j >= 0; j--)
                {
                    if (this.t[0][j] == 2)
                    {
                        this.t[0][j] = 0;
                    }
                }
                this.b[0] = null;
                break;
            case 1:
                for (int i = d - 1; i >= 0; i--)
                {
                    if (this.t[i][0] == 1)
                    {
                        this.t[i][0] = 0;
                    }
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

    /// <summary>
    /// True only when the whole-object value equals the first allowed value and every scanned cell
    /// of t is zero.
    /// </summary>
    public bool pCpiFd()
    {
        if (((string)base.lCDiFg()).Equals(YFP.O(-746228255)))
        {
            for (int i = this.v - 1; i >= 0; i--)
            {
                for (int j = this.c - 1; j >= 0; j--)
                {
                    if (this.t[i][j] != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when no lCDiFU(i, j) in the scanned range equals the first allowed value.
    /// </summary>
    public bool pCpiFv()
    {
        for (int i = this.v - 1; i >= 0; i--)
        {
            for (int j = this.c - 1; j >= 0; j--)
            {
                if (((string)base.lCDiFU(i, j)).Equals(YFP.O(-746228255)))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Compares the value at (d, v) with the second allowed value, while pCpiFt compares it with
    /// the first.
    /// </summary>
    public bool pCpiFc(int d, int v)
    {
        if (((string)base.lCDiFV(d, v)).Equals(YFP.O(-746228270)))
        {
            return true;
        }
        return false;
    }

    public bool pCpiFt(int d, int v)
    {
        if (((string)base.lCDiFV(d, v)).Equals(YFP.O(-746228255)))
        {
            return true;
        }
        return false;
    }
}
}
