/// <summary>
/// A node that scans a byte buffer for start and end patterns and hands nested matches to its children.
/// </summary>
internal abstract class PatternNode : IObjectSink
{
    /// <summary>
    /// Nested nodes probed in order at each position during Scan; only the first enabled one whose
    /// start pattern matches gets to scan.
    /// </summary>
    private PatternNode[] children;
    /// <summary>
    /// End patterns: FindPattern stops this node's scan when one matches.
    /// </summary>
    protected byte[][] patterns;
    /// <summary>
    /// Start patterns: TryMatch uses them when a parent probes whether this node begins at a
    /// position.
    /// </summary>
    protected byte[][] altPatterns;
    /// <summary>
    /// Set by Scan to the position this node began scanning at.
    /// </summary>
    protected int startPosition;
    /// <summary>
    /// The byte buffer being scanned, shared by reference with the caller.
    /// </summary>
    protected byte[] data;
    private bool enabled;
    /// <summary>
    /// When true, the node's end is reported at the start of its end pattern, and the parent does
    /// not step past it.
    /// </summary>
    private bool skipsOnMatch;
    private PatternNode parent;
    /// <summary>
    /// When true, Scan checks for an end pattern at the start position before stepping through
    /// data.
    /// </summary>
    private bool matched;
    /// <summary>
    /// When set, FindPattern reports an end at the current position without matching anything.
    /// </summary>
    private bool done;
    /// <summary>
    /// Receives this node through Accept when its scan finishes; AttachChildren sets a child's Next
    /// to its parent.
    /// </summary>
    private IObjectSink next;
    private MatchHandler listener;

    public PatternNode(PatternNode parent, byte[] data)
    {
        this.data = data;
        children = new PatternNode[0];
        enabled = true;
        done = false;
        skipsOnMatch = false;
        matched = false;
        this.parent = parent;
    }

    public PatternNode Parent()
    {
        return parent;
    }

    public byte[][] GetAltPatterns()
    {
        return altPatterns;
    }

    public byte[][] GetPatterns()
    {
        return patterns;
    }

    public PatternNode[] GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Old children lose their link to this node before the new ones are linked to it, so a removed
    /// child no longer reports here.
    /// </summary>
    public void SetChildren(PatternNode[] value)
    {
        DetachChildren();
        children = value;
        AttachChildren();
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    protected bool IsDone()
    {
        return done;
    }

    protected void SetDone(bool value)
    {
        done = value;
    }

    public bool IsMatched()
    {
        return matched;
    }

    public void SetMatched(bool value)
    {
        matched = value;
    }

    protected bool SkipsOnMatch()
    {
        return skipsOnMatch;
    }

    protected void SetSkipsOnMatch(bool value)
    {
        skipsOnMatch = value;
    }

    public IObjectSink Next()
    {
        return next;
    }

    public void SetNext(IObjectSink value)
    {
        next = value;
    }

    public MatchHandler Listener()
    {
        return listener;
    }

    public void SetListener(MatchHandler value)
    {
        listener = value;
    }

    /// <summary>
    /// Scans from the start position until an end pattern is found.
    /// </summary>
    public virtual void Scan(int start, out int end)
    {
        ResetState();
        ApplyStackState();
        startPosition = start;
        int position = start;
        // A node already marked matched ends at once if an end pattern sits at the start;
        // otherwise it steps through the data.
        if (!IsMatched() || FindPattern(start, out end) == null)
        {
            do
            {
                // Counts one step per loop pass, which FindPattern compares with the required
                // count.
                Advance(position);
                PatternNode matchedChild = null;
                foreach (PatternNode child in GetChildren())
                {
                    int childStart, childEnd;
                    byte[] prefix;
                    if (child.IsEnabled() && child.TryMatch(position, out prefix, out childStart))
                    {
                        matchedChild = child;
                        // The child scans from just after its start pattern, and the parent
                        // resumes at the child's end.
                        matchedChild.Scan(childStart, out childEnd);
                        position = childEnd;
                        break;
                    }
                }
                // A skipping child's end is the first byte of its end pattern, so the parent
                // re-examines that byte instead of stepping past it.
                if (matchedChild == null || !matchedChild.SkipsOnMatch())
                {
                    position++;
                }
            } while (FindPattern(position, out end) == null && position < data.Length - 1);
        }
        // Reaching the data's end without an end pattern ends the node at the last position.
        if (end == -1 && position >= data.Length - 1)
        {
            end = position;
        }
        // Reports this node to Next before the state is cleared for the next Scan.
        Finish();
        ResetState();
    }

    public virtual void ResetState()
    {
        SetDone(false);
        PatternState state = this as PatternState;
        if (state != null)
        {
            state.SetCount(0);
            // int.MinValue means no required count, so any count satisfies FindPattern until
            // ApplyStackState sets one.
            state.SetRequiredCount(int.MinValue);
        }
    }

    protected virtual bool TryMatch(int position, out byte[] prefix, out int end)
    {
        prefix = null;
        end = -1;
        foreach (byte[] pattern in GetAltPatterns())
        {
            if (ByteStringHelper.MatchesAt(data, position, pattern))
            {
                // end is the first byte after the start pattern. Example: a 2-byte pattern at 5
                // gives 7.
                end = position + pattern.Length;
                prefix = pattern;
                return true;
            }
        }
        return false;
    }

    protected virtual byte[] FindPattern(int position, out int end)
    {
        foreach (byte[] pattern in GetPatterns())
        {
            // A node marked done reports an empty pattern ending at the current position.
            if (IsDone())
            {
                end = position;
                return new byte[0];
            }
            if (ByteStringHelper.MatchesAt(data, position, pattern))
            {
                PatternState state = this as PatternState;
                // For counting nodes the end pattern counts only after enough steps.
                if (state == null || state.GetCount() >= state.GetRequiredCount())
                {
                    if (!SkipsOnMatch())
                    {
                        // The end is the pattern's last byte: a 3-byte pattern at 10 ends at 12,
                        // and the parent's increment then moves to 13.
                        end = position + pattern.Length - 1;
                    }
                    else
                    {
                        end = position;
                    }
                    return pattern;
                }
            }
        }
        end = -1;
        return null;
    }

    protected virtual void ApplyStackState()
    {
        PatternState state = this as PatternState;
        if (state != null)
        {
            IValueStack stack = Parent() as IValueStack;
            if (stack != null && stack.GetStack().Count > 0)
            {
                // Takes the required count from the parent's stack; a double is cut toward zero,
                // and a value of another type is popped and dropped.
                object value = stack.GetStack().Pop();
                if (value is double)
                {
                    state.SetRequiredCount((int)(double)value);
                }
            }
        }
        if (Listener() != null)
        {
            Listener().OnNodeStarted(this);
        }
    }

    protected virtual void Finish()
    {
        if (Next() != null)
        {
            Next().Accept(this);
        }
    }

    protected virtual void Advance(int position)
    {
        PatternState state = this as PatternState;
        if (state != null)
        {
            state.SetCount(state.GetCount() + 1);
        }
    }

    private void AttachChildren()
    {
        foreach (PatternNode child in children)
        {
            child.SetNext(this);
        }
    }

    private void DetachChildren()
    {
        if (children != null && children.Length != 0)
        {
            foreach (PatternNode child in children)
            {
                child.SetNext(null);
            }
        }
    }

    /// <summary>
    /// Does nothing here, so children finishing into this node have no effect unless a subclass
    /// overrides it.
    /// </summary>
    public virtual void Accept(object value)
    {
    }
}
