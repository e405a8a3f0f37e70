using System.Linq;
using System.Text;

/// <summary>
/// A rule node that collects condition entries from the text it accepts.
/// </summary>
internal sealed class ItemEntryNode : ChainedRuleBase
{
    /// <summary>
    /// Stays null until ResetState or SetEntries runs, and Accept reads it without a null check.
    /// </summary>
    private ContextHolder4 entries;

    public ItemEntryNode(DecodeContext owner, ChainedRuleBase background) : base(owner, background)
    {
        boow = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480503)) };
        boov = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480256)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480298)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480311))
        };
        SetChildren(new PatternNode[] { new AsciiStringWriter(owner, this) });
    }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    /// <value>The entries.</value>
    public ContextHolder4 GetEntries()
    {
        return entries; 
    }

    /// <param name="value">The value to set.</param>
    public void SetEntries(ContextHolder4 value)
    {
        entries = value; 
    }

    /// <summary>Reinitializes this instance.</summary>
    public override void ResetState()
    {
        // A fresh holder is set before the base reset, so entries from an earlier pass are not
        // carried into the next one.
        entries = new ContextHolder4();
        base.ResetState();
    }

    /// <param name="id">An Id of a property.</param>
    protected override void Advance(int id)
    {
        base.Advance(id);
    }

    /// <summary>
    /// Accepts the specified object and adds a condition entry for accepted text.
    /// </summary>
    /// <param name="action">The action.</param>
    public override void Accept(object action)
    {
        // Only an AsciiStringWriter action adds an entry, but every action is still passed on to
        // the base.
        AsciiStringWriter xaction = action as AsciiStringWriter;
        if (xaction != null)
        {
            ConditionEntry entry = new ConditionEntry();
            entry.cjtc(xaction.GetText());
            // Every entry gets the default, zero-valued ConditionKind.
            entry.cjte(default(ConditionKind));
            this.GetEntries().GetContext().Add(entry);
        }
        base.Accept(action);
    }
}
