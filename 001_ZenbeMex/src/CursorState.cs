/*
 * Keeps a stack of ParseState frames for a walk over CallState nodes: the top frame lives in
 * current and the frames below it in frames[0..frameCount-2]. Initialize fills the first frame,
 * Advance pushes a frame for the node reached from the top frame's Source or Sink, and Restore
 * pops. A non-merging pop stores the popped frame and records the depth in poppedFrame, so later
 * Advance calls re-enter stored frames until that depth is reached again. Navigate, Swap and
 * SetSwapped trade targets inside the top frame, and ToText renders the stack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Being a mutable struct, copies share the frames array but not current or the counters.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CursorState
{
    /// <summary>
    /// A statement context captures state and sets hasState, which makes HasData true for every
    /// frame pushed later.
    /// </summary>
    internal void Initialize(CallState node, bool mergeStackTop)
    {
        SerializationContext context = node.fkhl;
        if (context.carm == ReferenceFlag.Statement)
        {
            this.state = context.fjvq.eems(false);
            this.hasState = true;
        }

        this.current.PrimaryTarget = node;
        this.current.Source = node.fkho;
        this.current.Limit = this.current.Source.fbur();
        this.current.HasData = this.hasState || node.drig()?.erkb() == true;
        this.isLocked = mergeStackTop;
    }

    /// <summary>
    /// Returns the frame below current, so it needs frameCount of at least 2.
    /// </summary>
    public readonly ref ParseState CurrentRef()
    {
        return ref this.frames[this.frameCount - 2];
    }

    /// <summary>
    /// Only a dirty top frame reports a scope, and that scope is the parent frame's Source.
    /// </summary>
    public readonly BindingSource GetCurrentScope()
    {
        return this.current.IsDirty ? this.CurrentRef().Source : null;
    }

    public readonly bool HasPending()
    {
        return this.poppedFrame != 0;
    }

    /// <summary>
    /// Allocates four slots, then doubles when the next write index frameCount - 1 reaches the
    /// length: with 4 slots and frameCount 5, it grows to 8 before frames[4] is written.
    /// </summary>
    private void EnsureCapacity()
    {
        if (this.frames == null)
        {
            this.frames = new ParseState[4];
        }
        else if (this.frameCount - 1 == this.frames.Length)
        {
            Array.Resize(ref this.frames, 2 * this.frames.Length);
        }
    }

    /*
    * Push a new node frame if necessary
    */
    public void Advance()
    {
        // The first call only marks current as frame 1, since Initialize already filled it.
        if (this.poppedFrame == 0)
        {
            if (this.frameCount == 0)
            {
                this.frameCount = 1;
            }
            else
            {
                CallState obj = this.current.Source?.fbtf() ?? this.current.Sink.cflx.cgwz();
                // The parent's Limit is read before current is replaced, so the new frame inherits
                // it; only a null Limit is rebuilt from the new node.
                SchemaContext? width = this.current.Limit;

                this.EnsureCapacity();
                this.frames[this.frameCount - 1] = this.current;
                this.current = new ParseState();
                this.frameCount++;
                this.current.PrimaryTarget = obj;
                this.current.Source = obj.fkho;
                this.current.Limit = width ?? this.current.Source.fbur();
                this.current.HasData = this.hasState || obj.drig()?.erkb() == true;
            }
        }
        else
        {
            // Re-enters a stored frame; the post-increment skips the swap when the last frame was
            // popped, because current was kept then.
            if (this.frameCount++ > 0)
            {
                this.frames[this.frameCount - 2] = this.current;
                this.current = this.frames[this.frameCount - 1];
            }

            if (this.poppedFrame == this.frameCount)
            {
                this.poppedFrame = 0;
            }
        }

        this.EnsureSink();
    }

    /*
     * Pop a node frame
     */
    public void Restore(bool mergeStackTop)
    {
        // Without merging, the popped frame stays in the array for a later Advance; with merging,
        // it is dropped.
        if (!mergeStackTop)
        {
            if (this.poppedFrame == 0)
            {
                if (this.frameCount == 1)
                {
                    this.poppedFrame = 1;
                    this.frameCount = 0;
                    return;
                }
                else
                {
                    // The popped frame is written at index frameCount, one past the saved frames,
                    // hence the capacity check: from frameCount 3, poppedFrame becomes 3 and the
                    // frame goes to frames[2].
                    this.EnsureCapacity();
                    this.poppedFrame = this.frameCount--;
                }
            }
            else 
            { 
                if (--this.frameCount == 0) 
                    return; 
            }
            this.frames[this.frameCount] = this.current;
            this.current = this.frames[this.frameCount - 1];
        }
        else
        {
            if (--this.frameCount > 0)
            {
                this.current = this.frames[this.frameCount - 1];
            }
        }
    }

    /// <summary>
    /// The old primary becomes secondary, and Limit is set only while still null, from fbuq rather
    /// than fbur.
    /// </summary>
    public JsonConverter Navigate(CallState node)
    {
        this.current.SecondaryTarget = this.current.PrimaryTarget;
        this.current.PrimaryTarget = node;
        this.current.Source = node.fkho;
        if (this.current.Limit == null) this.current.Limit = this.current.Source.fbuq();
        this.current.Selector = BindingMode.Swapped;
        this.EnsureSink();

        return node.fkhn;
    }

    public JsonConverter Swap()
    {
        CallState primary = this.current.PrimaryTarget;
        this.current.PrimaryTarget = this.current.SecondaryTarget;
        this.current.SecondaryTarget = primary;

        this.current.Selector = BindingMode.Swapped;

        return this.current.PrimaryTarget.fkhn;
    }

    public void SetSwapped(bool isFrozen)
    {
        CallState primary = this.current.PrimaryTarget;
        this.current.PrimaryTarget = this.current.SecondaryTarget;
        this.current.SecondaryTarget = primary;

        this.current.Selector = isFrozen ? BindingMode.Frozen : BindingMode.Restored;
    }

    public string ToText()
    {
        var sb = new StringBuilder("Es ");
        // Values from 0 to (frameCount - 1) are real pushed frames,
        // while other values are, if they are set, used to specify a single frame
        // that has been popped from the stack or its fake.
        Pair3<int, bool> frameInfo = this.poppedFrame switch
        {
            0 => new Pair3<int, bool>(this.frameCount - 1, true),
            1 => new Pair3<int, bool>(0, true),
            var hideOnePoppedFrame => new Pair3<int, bool>(hideOnePoppedFrame, false),
        };
        // Example: frameCount 3 with no pending pop prints frames[0], frames[1] and then current;
        // after a non-merging pop from depth 3 it prints frames[0] to frames[2] and not current.
        int count = frameInfo.ered;
        bool hasTopFrame = frameInfo.eree;
        for (int l = 0; l < count; ++l)
        {
            AppendEntry(sb, ref this.frames[l]);
        }
        if (hasTopFrame)
        {
            AppendEntry(sb, ref this.current);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns the lowest saved node passing drhl, or else current's node without that check.
    /// </summary>
    public CallState GetFirstNode()
    {
        for (int i = 0; i < this.frameCount - 1; i++)
        {
            if (this.frames[i].PrimaryTarget.drhl())
            {
                return this.frames[i].PrimaryTarget;
            }
        }

        return this.current.PrimaryTarget;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private void EnsureSink()
    {
        if (this.current.PrimaryTarget.drhl())
            this.current.Sink ??= new OutputSink();
    }

    private string ToDebugString()
    {
        return $"{this.ToText()}, Last node: {this.current.PrimaryTarget?.fkhn.acyb()}:{this.current.PrimaryTarget?.fkhm.Name}";
    }

    internal static void AppendEntry(StringBuilder sb, ref ParseState stackFrame)
    {
        string str = ReadText(ref stackFrame);

        AppendName(sb, str);

        // Counts are added only for lookup kinds 0, List and Array, so three items give "[3]".
        if (stackFrame.PrimaryTarget != null && stackFrame.IsEnumerable())
        {
            System.Collections.IEnumerable value = stackFrame.State as System.Collections.IEnumerable;
            if (value == null)
            {
                return;
            }

            if (stackFrame.Lookup == 0 || stackFrame.Lookup == LookupTable4.List || stackFrame.Lookup == LookupTable4.Array)
            {
                sb.Append('[');
                sb.Append(CountItems(value));
                sb.Append(']');
            }
        }
    }

    /// <summary>
    /// Non-collections are enumerated to the end, which runs a lazy sequence once.
    /// </summary>
    internal static int CountItems(System.Collections.IEnumerable value)
    {
        System.Collections.ICollection col = value as System.Collections.ICollection;
        if (col != null)
        {
            return col.Count;
        }

        int count = 0;
        System.Collections.IEnumerator en = value.GetEnumerator();
        while (en.MoveNext())
        {
            count++;
        }
        return count;
    }

    internal static void AppendName(StringBuilder sb, string nodeValue)
    {
        if (nodeValue != null)
        {
            // Values passing the helper checks become a quoted range attribute, and others a
            // dotted segment, so "a" gives ".a".
            if (ValueConverter.bayn(FontResolver.bizn(nodeValue)))
            { 
                sb.Append(" range=\""); 
                sb.Append(nodeValue); 
                sb.Append("\""); 
            }
            else
            {
                sb.Append(".");
                sb.Append(nodeValue);
            }
        }
    }

    /// <summary>
    /// Tries Buffer, then Text, then the Source's bytes, then the Sink's bytes; bytes go through
    /// BitArrayUtil.fbvn, and null results when none exist.
    /// </summary>
    internal static string ReadText(ref ParseState n)
    {
        string nodeValue = null;

        byte[] map = n.Buffer;

        if (map == null)
        {
            if (n.Text != null)
            {
                nodeValue = n.Text;
            }
            else
            {
                map = n.Source?.fbuf();
                if (map == null)
                {
                    map = n.Sink?.cflx?.cgwx();
                }
            }
        }

        if (map != null)
        {
            nodeValue = BitArrayUtil.fbvn((ItemList<byte>)map);
        }

        return nodeValue;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ParseState current;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ParseState[] frames;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int frameCount;

    /// <summary>
    /// Zero when no pop is pending, or else the frame count before the first non-merging pop.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int poppedFrame;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public PropertyAccessor state;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool isLocked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string label;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public object tag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool hasState;
}
