/// <summary>
/// Walks an index in key order from a start key up to an end key. The index's acbp calls move a
/// position and write the current key into one shared CellValue2. The constructor fixes the place
/// Reset returns to. IsReady steps one entry, and SeekTo moves to the first key at or past a
/// target.
/// </summary>
internal sealed class KeyRangeCursor : CellArea
{
    private readonly IndexEntry index;

    private readonly short startKey, endKey;

    private readonly int startPosition;

    private readonly int limit;

    /// <summary>
    /// CurrentKey and GetResult return this same object, and every step overwrites it, so a caller
    /// that keeps a key must copy it.
    /// </summary>
    private readonly CellValue2 current = new CellValue2();

    private int position;

    /// <summary>
    /// A negative b means there is no lower bound: the key starts at -1 and the position at 10.
    /// Otherwise acbp looks up b. A negative result leaves the cursor empty, with position at
    /// limit. A found key stores b - 1 as the start key.
    /// </summary>
    internal KeyRangeCursor(IndexEntry a, int b, int e)
    {
        this.index = a;
        this.limit = a.acbs();
        if (b < 0)
        {
            this.current.aktq = -1;
            this.position = 10;
            this.startPosition = this.position;
            this.startKey = this.current.aktq;
            this.endKey = (short)(e);
        }
        else {
            this.current.aktq = (short)(b);
            this.position = a.acbp(this.current, -1, (short)(-1), false, false);
            if (this.position < 0)
            {
                this.position = this.limit;
                this.startPosition = this.position;
                this.startKey = (short)(-1);
                this.endKey = (short)(-1);
            }
            else {
                this.startPosition = this.position;
                this.current.aktq--;
                this.startKey = this.current.aktq;
                this.endKey = (short)(e);
            }
        }
    }

    /// <summary>
    /// Steps one entry and reports whether its key is still within endKey. At limit it sets the key
    /// to -1 and returns false, and it keeps returning false until Reset.
    /// </summary>
    public override bool IsReady()
    {
        if (this.position < this.limit)
        {
            this.position = this.index.acbp(this.position, this.current);
            return this.current.aktq <= this.endKey;
        }
        this.current.aktq = (short)(-1);
        return false;
    }

    public override int Size()
    {
        return this.index.acbp();
    }

    public override int Position()
    {
        return this.position;
    }

    public override CellValue2 CurrentKey()
    {
        return this.current;
    }

    public override object GetResult()
    {
        return this.current;
    }

    public override void Reset()
    {
        base.Reset();
        this.position = this.startPosition;
        this.current.aktq = this.startKey;
    }

    /// <summary>
    /// Returns true at once on an exact match. It starts over when the target is below the start
    /// key or behind the current key, and otherwise scans forward to the first key at or above
    /// apIndex. With current key 3 and endKey 10, seeking 5 when the next key is 8 lands on 8 and
    /// returns true.
    /// </summary>
    public bool SeekTo(int apIndex)
    {
        if (this.current.aktq == apIndex)
        {
            return true;
        }
        if (apIndex < this.startKey)
        {
            this.Reset();
            return this.IsReady();
        }
        if (apIndex > this.endKey)
        {
            return false;
        }
        if (this.current.aktq > apIndex)
        {
            this.Reset();
        }
        else
        {
            if (this.position == this.limit)
            {
                return false;
            }
        }
        this.position = this.index.acbp(this.position, this.current);
        if (this.current.aktq < apIndex)
        {
            while (this.position < this.limit)
            {
                this.position = this.index.acbp(this.position, this.current);
                if (this.current.aktq >= apIndex)
                {
                    return this.current.aktq <= this.endKey;
                }
            }
            return false;
        }
        return this.current.aktq <= this.endKey;
    }
}
