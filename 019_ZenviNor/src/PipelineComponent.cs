/*
 * A final pattern node matching two ASCII names and one prefix taken from resource strings, with a
 * single CadEntityVisitor3 child. ResetState installs a fresh DocumentHolder, and every
 * notification from a CadEntityVisitor3 appends that visitor's writer to the holder's document
 * before the base handling runs. Because pipeline starts null, ResetState or SetPipeline has to
 * run before such a notification arrives.
 */
using System.Text;

internal sealed class PipelineComponent : SafeInvoker
{
    private DocumentHolder pipeline;

    public PipelineComponent(BufferSettings owner, SafeInvoker parent, bool isReadOnly) : base(owner, parent)
    {
        SetFinal(true);

        names = new[]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711735)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711720)),
        };
        prefixes = new[]
        {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923331336)),
        };

        SetChildren(new PatternNode[]
        {
            new CadEntityVisitor3(owner, this, isReadOnly, false),
        });
    }

    public DocumentHolder GetPipeline()
    {
        return pipeline;
    }

    public void SetPipeline(DocumentHolder value)
    {
        pipeline = value;
    }

    public override void ResetState()
    {
        // A new holder per reset keeps writers from earlier runs out of the document.
        pipeline = new DocumentHolder();

        base.ResetState();
    }

    protected override void AdvanceIndex(int currentRow)
    {
        base.AdvanceIndex(currentRow);
    }

    public override void Notify(object entity)
    {
        var tableRow = entity as CadEntityVisitor3;
        if (tableRow != null)
        {
            // Other entities skip the append but still go on to the base handler.
            pipeline.GetDocument().Add(tableRow.GetWriter());
        }

        base.Notify(entity);
    }
}
