/// <summary>
/// Node of a tree that scans a byte array for start and end patterns
/// </summary>
internal abstract class BytePatternNode : IDisposableHandler
{
    /// <summary>
    /// Tried in array order by Scan at each position, and only the first enabled child that matches
    /// is scanned there, so earlier entries take priority.
    /// </summary>
    private BytePatternNode[] children;
    protected byte[][] primaryPatterns;
    protected byte[][] secondaryPatterns;
    /// <summary>
    /// 當前讀取於字節數組中的位置
    /// </summary>
    protected int matchStart;
    protected byte[] input;
    private bool enabled;
    /// <summary>
    /// When set, FindPattern reports a match at its first byte instead of its last, and the
    /// parent's Scan resumes exactly at this node's end rather than one byte further.
    /// </summary>
    private bool complete;
    private BytePatternNode parent;
    /// <summary>
    /// When set, Scan first tests the end patterns at its start position and, on a hit, returns
    /// without stepping through the input.
    /// </summary>
    private bool repeating;
    /// <summary>
    /// While set, FindPattern returns an empty array with the current position as the end, so the
    /// scan loop stops there. ResetState clears it before and after each Scan.
    /// </summary>
    private bool skipping;
    private IDisposableHandler owner;
    private ecr tracker;

    public BytePatternNode(BytePatternNode a, byte[] b)
    {
        input = b;
        children = new BytePatternNode[0];
        enabled = true;
        skipping = false;
        complete = false;
        repeating = false;
        parent = a;
    }

    public BytePatternNode GetParent()
    {
        return parent;
    }

    public byte[][] GetSecondaryPatterns()
    {
        return secondaryPatterns;
    }

    public byte[][] GetPrimaryPatterns()
    {
        return primaryPatterns;
    }

    public BytePatternNode[] GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Old children lose this node as owner before the new ones gain it, so only the current
    /// children call back into Handle. a must not be null, because AttachChildren iterates it.
    /// </summary>
    public void SetChildren(BytePatternNode[] a)
    {
        DetachChildren();
        children = a;
        AttachChildren();
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool a)
    {
        enabled = a;
    }

    protected bool IsSkipping()
    {
        return skipping;
    }

    protected void SetSkipping(bool a)
    {
        skipping = a;
    }

    public bool IsRepeating()
    {
        return repeating;
    }

    public void SetRepeating(bool a)
    {
        repeating = a;
    }

    protected bool IsComplete()
    {
        return complete;
    }

    protected void SetComplete(bool a)
    {
        complete = a;
    }

    public IDisposableHandler GetOwner()
    {
        return owner;
    }

    public void SetOwner(IDisposableHandler a)
    {
        owner = a;
    }

    public ecr GetTracker()
    {
        return tracker;
    }

    public void SetTracker(ecr a)
    {
        tracker = a;
    }

    /// <summary>
    /// Scans from a and sets b to the end. Each pass raises the sink counter, lets the first
    /// matching enabled child scan its nested span and jump past it, or else steps one byte. The
    /// loop stops once an end pattern is accepted or the last byte is reached. The start position
    /// is tested for an end pattern only when repeating.
    /// </summary>
    public virtual void Scan(int a, out int b)
    {
        ResetState();
        ApplyStackValue();
        matchStart = a;

        int c = a;
        if (!IsRepeating() || FindPattern(a, out b) == null)
        {
            do
            {
                AdvanceCounter(c);
                BytePatternNode matched = null;
                foreach (BytePatternNode child in GetChildren())
                {
                    int e;
                    byte[] evd;
                    if (child.GetEnabled() && child.TryMatchAt(c, out evd, out e))
                    {
                        matched = child;
                        // The child starts just after its secondary pattern, and its reported end
                        // becomes this node's new position.
                        matched.Scan(e, out int f);
                        c = f;
                        break;
                    }
                }
                //避免死循环
                if (matched == null || !matched.IsComplete())
                {
                    c++;
                }
            } while (FindPattern(c, out b) == null && c < input.Length - 1);
        }
        // If the input end is reached with no accepted end pattern, the span ends at the last
        // position: with 20 bytes, c of 19 gives b of 19.
        if (b == -1 && c >= input.Length - 1)
        {
            b = c;
        }
        NotifyOwner();
        ResetState();
    }

    /// <summary>
    /// Clears skipping and, for nodes that are also an ICodecSink, sets agic to 0 and agie to
    /// int.MinValue, so each scan starts from the same counter state.
    /// </summary>
    public virtual void ResetState()
    {
        SetSkipping(false);
        ICodecSink cxde = this as ICodecSink;
        if (cxde != null)
        {
            cxde.agic(0);
            cxde.agie(int.MinValue);
        }
    }

    protected virtual bool TryMatchAt(int a, out byte[] b, out int c)
    {
        b = null;
        c = -1;
        foreach (byte[] d in GetSecondaryPatterns())
        {
            if (ScannerUtils.bmnq(input, a, d))
            {
                c = a + d.Length;
                b = d;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first primary pattern matching at a and sets b to its last byte, or to a when
    /// complete. For example, a three-byte pattern found at 10 gives 12. Returns null with b of -1
    /// when none is accepted.
    /// </summary>
    protected virtual byte[] FindPattern(int a, out int b)
    {
        foreach (byte[] d in GetPrimaryPatterns())
        {
            if (IsSkipping())
            {
                b = a;
                return new byte[0];
            }
            if (ScannerUtils.bmnq(input, a, d))
            {
                ICodecSink cxde = this as ICodecSink;
                // A match counts only once agib has reached agid, so a sink node ignores end
                // patterns until AdvanceCounter has raised agib enough times.
                if ((cxde == null) || (cxde.agib() >= cxde.agid()))
                {
                    if (!IsComplete())
                    {
                        b = a + d.Length - 1;
                    }
                    else
                    {
                        b = a;
                    }
                    return d;
                }
            }
        }
        b = -1;
        return null;
    }

    protected virtual void ApplyStackValue()
    {
        ICodecSink cxde = this as ICodecSink;
        if (cxde != null)
        {
            // A double on the parent's stack is consumed and truncated to int for agie, so 3.9
            // becomes 3. Other objects are popped and dropped.
            if (GetParent() is IDoubleStack sc && sc.GetStack().Count > 0)
            {
                object d = sc.GetStack().Pop();
                if (d is double ee)
                {
                    cxde.agie((int)ee);
                }
            }
        }
        if (GetTracker() != null)
        {
            GetTracker().axqa(this);
        }
    }

    protected virtual void NotifyOwner()
    {
        if (GetOwner() != null)
        {
            GetOwner().Handle(this);
        }
    }

    protected virtual void AdvanceCounter(int a)
    {
        ICodecSink cxde = this as ICodecSink;
        if (cxde != null)
        {
            ICodecSink b = cxde;
            int c = b.agib();
            b.agic(c + 1);
        }
    }

    private void AttachChildren()
    {
        foreach (BytePatternNode b in children)
        {
            b.SetOwner(this);
        }
    }

    private void DetachChildren()
    {
        if (children != null && children.Length != 0)
        {
            foreach (BytePatternNode b in children)
            {
                b.SetOwner(null);
            }
        }
    }

    public virtual void Handle(object a)
    {
    }
}
