/*
 * Runs four child rules between a start and an end byte pattern and records what each child
 * produces in the tracker's context. Accept turns each recognised child into context entries and
 * then passes the item to the base rule. ResetState supplies a fresh tracker and clears the chunk
 * buffer, and Accept needs that tracker to be set first.
 */
using System.Text;

/// <summary>
/// Rule that records the conditions found by its child rules.
/// </summary>
internal sealed class ImageFrameRecorder : ChainedRuleBase
{
    /// <summary>
    /// Only stored and handed back through the accessors; ResetState clears it to null.
    /// </summary>
    private byte[] chunkBuffer;

    /// <summary>
    /// Its context collects the entries added by Accept; it stays null until ResetState or
    /// SetTracker assigns it.
    /// </summary>
    private ContextHolder4 tracker;

    public ImageFrameRecorder(DecodeContext context)
        : base(context, null)
    {
        // Accept recognises exactly these four child types; any other item goes straight to
        // base.Accept.
        this.SetChildren(new PatternNode[]
        {
            new PrimaryFormulaRule(context, this),
            new DualTableRule(context, this),
            new ItemEntryNode(context, this),
            new CompositeContainerNode(context, this)
        });
        // The start and end markers are the ASCII bytes of strings from StringDecoder, one pattern
        // each.
        this.EndPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480568)) };
        this.StartPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480451)) };
    }

    public byte[] GetChunkBuffer()
    {
        return this.chunkBuffer;
    }

    public void SetChunkBuffer(byte[] value)
    {
        this.chunkBuffer = value;
    }

    public ContextHolder4 GetTracker()
    {
        return this.tracker;
    }

    public void SetTracker(ContextHolder4 value)
    {
        this.tracker = value;
    }

    /// <summary>
    /// Scans the pending match, if there is one.
    /// </summary>
    public void FlushPending()
    {
        byte[] match;
        int length;
        // Only the match length is used; the matched bytes and the scanned count are discarded.
        if (this.TryMatch(0, out match, out length))
        {
            int scanned;
            base.Scan(length, out scanned);
        }
    }

    public override void ResetState()
    {
        // A new tracker drops the entries collected so far, before the base rule resets its own
        // state.
        this.SetTracker(new ContextHolder4());
        this.SetChunkBuffer(null);
        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object item)
    {
        CompositeContainerNode container = item as CompositeContainerNode;
        if (container != null)
        {
            // A container contributes its current sink as it is, not wrapped in a ConditionEntry.
            this.GetTracker().GetContext().Add(container.GetCurrentSink());
        }
        else if (item is PrimaryFormulaRule formulaRule)
        {
            ConditionEntry entry = new ConditionEntry();
            entry.SetName(StringDecoder.DecodeString(312480492));
            entry.SetValue(formulaRule.GetFormulaStore());
            entry.SetKind(ConditionKind.Reference);
            this.GetTracker().GetContext().Add(entry);
        }
        else if (item is ItemEntryNode entryNode)
        {
            ConditionEntry entry = new ConditionEntry();
            entry.SetName(StringDecoder.DecodeString(312480503));
            entry.SetValue(entryNode.GetEntries());
            entry.SetKind(ConditionKind.Reference);
            this.GetTracker().GetContext().Add(entry);
        }
        else if (item is DualTableRule tableRule)
        {
            // A table rule yields two Reference entries, primary then secondary, each under its
            // own name.
            ConditionEntry entry = new ConditionEntry();
            entry.SetName(StringDecoder.DecodeString(312480385));
            entry.SetValue(tableRule.GetPrimaryTable());
            entry.SetKind(ConditionKind.Reference);
            this.GetTracker().GetContext().Add(entry);

            entry = new ConditionEntry();
            entry.SetName(StringDecoder.DecodeString(312480426));
            entry.SetValue(tableRule.GetSecondaryTable());
            entry.SetKind(ConditionKind.Reference);
            this.GetTracker().GetContext().Add(entry);
        }

        // The base rule receives the item only after its entries are already in the context.
        base.Accept(item);
    }
}
