/*
 * Configures a byte-pattern stage with one ASCII terminator, three ASCII prefixes and a single
 * AsciiTagParser child. When that child notifies the stage, the decoded tag is added as a Tag
 * record to the document in the state store, and then base handling runs.
 */
using System.Text;

internal sealed class PipelineStage : SafeInvoker
{
    private DocumentHolder _stateStore;

    public PipelineStage(BufferSettings settings, SafeInvoker parent)
        : base(settings, parent)
    {
        this.terminators = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712068))
        };
        this.prefixes = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711857)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711846)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711882))
        };
        SetChildren(new PatternNode[] { new AsciiTagParser(settings, this) });
    }

    public DocumentHolder GetStateStore()
    {
        return _stateStore;
    }

    public void SetStateStore(DocumentHolder value)
    {
        _stateStore = value;
    }

    public override void ResetState()
    {
        // A reset replaces the holder with a new one, so records added earlier are no longer
        // reachable through this stage.
        _stateStore = new DocumentHolder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        base.AdvanceIndex(index);
    }

    public override void Notify(object value)
    {
        // Notifications from any other source skip record creation but still reach the base
        // Notify.
        AsciiTagParser parser = value as AsciiTagParser;
        if (parser != null)
        {
            NameValuePair pair = new NameValuePair();
            pair.SetValue(parser.GetDecodedTag());
            pair.SetKind(RecordKind6.Tag);
            // The constructor leaves the store null, so ResetState or SetStateStore must run
            // before a parser notification arrives.
            GetStateStore().GetDocument().AddRecord(pair);
        }
        base.Notify(value);
    }
}
