/*
 * Pattern node that gathers data from its two child nodes into a shared record set. When a child
 * notifies it, that child's state or data block is appended to the record set's context before the
 * base handling runs.
 */
using System.Linq;
using System.Text;
using ZenviNor.BaseElements;

internal sealed class RecordRegistryHandler : SafeInvoker
{
    /// <summary>
    /// Null until ResetState or SetRecordSet runs. Notify dereferences it, so one of those calls
    /// must come first.
    /// </summary>
    private ContextHolder12 recordSet;

    public RecordRegistryHandler(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        SetFinal(true);
        this.keywords = new byte[][] {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923347880))
        };
        this.prefixes = new byte[][] {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923436450)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711521)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709938)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709932)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709902)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709896))
        };
        // Notify casts child 0 to ByteEntryWriter, so this child order must stay.
        SetChildren(new PatternNode[] { new ByteEntryWriter(settings, this), new StateAwareReader(settings, this) });
    }

    public ContextHolder12 GetRecordSet() {
        return this.recordSet;
    }

    public void SetRecordSet(ContextHolder12 value) {
        this.recordSet = value;
    }

    public override void ResetState()
    {
        this.recordSet = new ContextHolder12();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        if (sender is StateAwareReader nameMsg)
        {
            ((ByteEntryWriter)(base.GetChildren()[0])).SetEnabled(false);
            this.recordSet.GetContext().Append(nameMsg.GetState());
        }
        else
        {
            ByteEntryWriter touchedMsg = sender as ByteEntryWriter;
            if (touchedMsg != null)
            {
                this.recordSet.GetContext().Append(touchedMsg.GetDataBlock());
            }
        }
        // Base notification runs for every sender, including senders of neither child type.
        base.Notify(sender);
    }
}
