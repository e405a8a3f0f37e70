/*
 * Parses a token string read from the ConfigSource into power-of-two tile sizes for a grid and
 * tracks the largest width and height ever set. Tokens starting with 'c' select from columns, and
 * tokens starting with 't' select from rows, both through CellGrid2.ParseSelection. Each following
 * width–height pair then goes to the default, the selected columns, the selected rows or their
 * intersections, depending on the selections seen so far. Every setter override raises the
 * maximums through UpdateMaximums, and GetTileWidth and GetTileHeight read pairs back by the same
 * four kinds.
 */
using System;

internal sealed class TileSpecification : CellGrid2
{
    public TileSpecification(int w, int h, byte t) : base(w, h, t)
    {
    }

    public TileSpecification(int w, int h, byte t, ConfigSource token) : base(w, h, t)
    {
        // flag marks the first size pair, which always becomes the default as well, even when a
        // selection came before it.
        bool flag = true;
        ByteConverter.Tokenizer tokenizer = new ByteConverter.Tokenizer(token.bein(StringTable.cgza(1247542576)));
        // mode 0 means no selection, so pairs set the default; 1 means columns only (SetValue); 2
        // means rows only (SetFormula); 3 means both (SetNamedValue for each selected row and
        // column).
        byte mode = 0;
        bool[] active = null;
        bool[] active2 = null;
        string text = null;
        while (tokenizer.addl())
        {
            text = tokenizer.addk();
            char c = text[0];
            if (c != 'c')
            {
                if (c != 't')
                {
                    // Any token whose first character is not 'c', 't' or a digit is rejected, with
                    // the token appended to the message.
                    if (!char.IsDigit(text[0]))
                    {
                        throw new ArgumentException(StringTable.cgza(1247420471) + text);
                    }
                    // Holds the width then the height, read from two consecutive tokens.
                    int[] array = new int[2];
                    try
                    {
                        array[0] = int.Parse(text);
                        // The width must lie between DrawingFlags.bseg and bseh and equal 1 <<
                        // dksh(width), which only a power of two can satisfy. The
                        // ArgumentExceptions thrown here are not caught by the FormatException
                        // handler and propagate unchanged.
                        if (array[0] > DrawingFlags.bseh)
                        {
                            string str = StringTable.cgza(1247542562);
                            int num = DrawingFlags.bseh;
                            throw new ArgumentException(str + num.ToString());
                        }
                        if (array[0] < DrawingFlags.bseg)
                        {
                            string str2 = StringTable.cgza(1247542490);
                            int num = DrawingFlags.bseg;
                            throw new ArgumentException(str2 + num.ToString());
                        }
                        if (array[0] != 1 << BitHelper2.dksh(array[0]))
                        {
                            throw new ArgumentException(StringTable.cgza(1247542429));
                        }
                    }
                    catch (FormatException innerException)
                    {
                        // A width that is not a number surfaces as an ArgumentException wrapping
                        // the FormatException.
                        throw new ArgumentException(StringTable.cgza(1247542352), innerException);
                    }
                    try
                    {
                        text = tokenizer.addk();
                    }
                    catch (ArgumentOutOfRangeException innerException2)
                    {
                        // If addk cannot supply the height token, its ArgumentOutOfRangeException
                        // is rewrapped as an ArgumentException.
                        throw new ArgumentException(StringTable.cgza(1247542283), innerException2);
                    }
                    try
                    {
                        array[1] = int.Parse(text);
                        if (array[1] > DrawingFlags.bseh)
                        {
                            string str3 = StringTable.cgza(1247540170);
                            int num = DrawingFlags.bseh;
                            throw new ArgumentException(str3 + num.ToString());
                        }
                        if (array[1] < DrawingFlags.bseg)
                        {
                            string str4 = StringTable.cgza(1247540097);
                            int num = DrawingFlags.bseg;
                            throw new ArgumentException(str4 + num.ToString());
                        }
                        if (array[1] != 1 << BitHelper2.dksh(array[1]))
                        {
                            throw new ArgumentException(StringTable.cgza(1247540027));
                        }
                        // The area is capped as well: for 64 and 128, the product 8192 must not
                        // exceed bsei.
                        if (array[0] * array[1] > DrawingFlags.bsei)
                        {
                            string str5 = StringTable.cgza(1247539965);
                            int num = DrawingFlags.bsei;
                            throw new ArgumentException(str5 + num.ToString());
                        }
                    }
                    catch (FormatException innerException3)
                    {
                        throw new ArgumentException(StringTable.cgza(1247539866), innerException3);
                    }
                    if (array[0] > this.maxTileWidth)
                    {
                        this.maxTileWidth = array[0];
                    }
                    if (array[1] > this.maxTileHeight)
                    {
                        this.maxTileHeight = array[1];
                    }
                    if (flag)
                    {
                        this.SetDefault(array);
                        flag = false;
                    }
                    switch (mode)
                    {
                        case 0:
                            this.SetDefault(array);
                            continue;
                        case 1:
                            // Mode 1 is only reached after a column token, so active2 is set here;
                            // selections are applied from the last index down.
                            for (int i = active2.Length - 1; i >= 0; i--)
                            {
                                if (active2[i])
                                {
                                    this.SetValue(i, array);
                                }
                            }
                            continue;
                        case 2:
                            // Mode 2 is only reached after a row token, so active is set here.
                            for (int j = active.Length - 1; j >= 0; j--)
                            {
                                if (active[j])
                                {
                                    this.SetFormula(j, array);
                                }
                            }
                            continue;
                        default:
                            // Mode 3 needs both a row and a column token, so both arrays are set,
                            // and every selected row and column pair receives the size.
                            for (int k = active.Length - 1; k >= 0; k--)
                            {
                                for (int l = active2.Length - 1; l >= 0; l--)
                                {
                                    if (active[k] && active2[l])
                                    {
                                        this.SetNamedValue(k, l, array);
                                    }
                                }
                            }
                            continue;
                    }
                }
                else
                {
                    active = CellGrid2.ParseSelection(text, this.rows);
                    // A row token after columns only switches to both. After any other mode,
                    // including both, it switches to rows only, so active2 is kept but ignored.
                    if (mode == 1)
                    {
                        mode = 3;
                        continue;
                    }
                    mode = 2;
                    continue;
                }
            }
            else
            {
                active2 = CellGrid2.ParseSelection(text, this.columns);
                // A column token after rows only or both keeps both; otherwise it selects columns
                // only.
                if (mode == 2 || mode == 3)
                {
                    mode = 3;
                }
                else
                {
                    mode = 1;
                }
            }
        }
    }

    public int GetMaxTileWidth()
    {
        return this.maxTileWidth;
    }

    public int GetMaxTileHeight()
    {
        return this.maxTileHeight;
    }

    public int GetTileWidth(byte type, int i, int j)
    {
        int[] array = null;
        // type must be 0 for the default, 1 for column j, 2 for row i or 3 for cell (i, j). Any
        // other value leaves array null, so array[0] throws NullReferenceException.
        switch (type)
        {
            case 0:
                array = (int[])this.GetDefault();
                break;
            case 1:
                array = (int[])this.GetValue(j);
                break;
            case 2:
                array = (int[])this.GetFormula(i);
                break;
            case 3:
                array = (int[])this.GetNamedValue(i, j);
                break;
        }
        return array[0];
    }

    public int GetTileHeight(byte type, int i, int j)
    {
        // Same lookup as GetTileWidth, returning the height at index 1.
        int[] array = null;
        switch (type)
        {
            case 0:
                array = (int[])this.GetDefault();
                break;
            case 1:
                array = (int[])this.GetValue(j);
                break;
            case 2:
                array = (int[])this.GetFormula(i);
                break;
            case 3:
                array = (int[])this.GetNamedValue(i, j);
                break;
        }
        return array[1];
    }

    public override void SetDefault(object e)
    {
        // Each override stores the value through the base first and then raises the maximums. e
        // must be an int[] with at least two items, or the cast or the indexing throws.
        base.SetDefault(e);
        this.UpdateMaximums((int[])e);
    }

    public override void SetFormula(int i, object e)
    {
        base.SetFormula(i, e);
        this.UpdateMaximums((int[])e);
    }

    public override void SetValue(int j, object e)
    {
        base.SetValue(j, e);
        this.UpdateMaximums((int[])e);
    }

    public override void SetNamedValue(int i, int j, object e)
    {
        base.SetNamedValue(i, j, e);
        this.UpdateMaximums((int[])e);
    }

    private void UpdateMaximums(int[] wh)
    {
        // The maximums only grow: setting 32×16 and then 8×64 leaves 32 and 64.
        if (wh[0] > this.maxTileWidth)
        {
            this.maxTileWidth = wh[0];
        }
        if (wh[1] > this.maxTileHeight)
        {
            this.maxTileHeight = wh[1];
        }
    }

    private int maxTileWidth;

    private int maxTileHeight;
}
