/*
 * Sets up byte patterns and two child stages, then records what those stages report back. A
 * PipelineStage notification sets the start point from its state store. A SectionDataHandler
 * notification sets the end point from its section data. ResetState gives both points fresh
 * holders before the base reset runs.
 */
using System.Text;

/// <summary>
/// Binds the start and end points of a connector.
/// </summary>
internal sealed class ConnectorBinding : SafeInvoker
{
    private DocumentHolder startPoint;
    private DocumentHolder endPoint;

    public ConnectorBinding(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        // Both pattern tables hold ASCII bytes of resource strings: one entry goes into dkep and
        // three into prefixes.
        this.dkep = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711747))
        };
        this.prefixes = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711799)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711835)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711822))
        };
        // These two child types matter because Notify recognizes senders only as PipelineStage or
        // SectionDataHandler.
        SetChildren(new PatternNode[] { new PipelineStage(settings, this), new SectionDataHandler(settings, this) });
    }

    public DocumentHolder GetStartPoint()
    {
        return this.startPoint;
    }

    public void SetStartPoint(DocumentHolder value)
    {
        this.startPoint = value;
    }

    public DocumentHolder GetEndPoint()
    {
        return this.endPoint;
    }

    public void SetEndPoint(DocumentHolder value)
    {
        this.endPoint = value;
    }

    public override void ResetState()
    {
        this.startPoint = new DocumentHolder();
        this.endPoint = new DocumentHolder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        // A sender of any other type changes neither point, but it is still passed on to
        // base.Notify.
        PipelineStage stage = sender as PipelineStage;
        if (stage != null)
        {
            this.startPoint = stage.GetStateStore();
        }
        else
        {
            SectionDataHandler handler = sender as SectionDataHandler;
            if (handler != null)
            {
                this.endPoint = handler.GetSectionData();
            }
        }

        base.Notify(sender);
    }
}
