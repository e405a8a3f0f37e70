using ZenbeMex;
using ZenbeMex.Fields;

internal abstract class FieldBlockBase : FieldHandlerBase
{
    private FieldStart fieldStart;

    protected abstract void ApplyResult();

    protected abstract string GetResultText();

    protected FieldBlockBase(RtfReaderState state)
        : base(state)
    {
    }

    /// <summary>
    /// Must run before ClearResultRevisions, which starts its node range at the field start stored
    /// here.
    /// </summary>
    protected void InsertField()
    {
        fieldStart = bjoi().butz();

        bjoi().buts(GetResultText());
    }

    /// <summary>
    /// Returns false if any run container reported bdnm, but still processes every container in the
    /// range.
    /// </summary>
    private bool ClearResultRevisions()
    {
        bool result = true;
        foreach (Node node in new NodeRange(fieldStart, bjoi().buvg().LastChild))
        {
            IParagraphHost run = node as IParagraphHost;
            if (run != null)
            {
                if (run.GetRuns().dhcp().bdnm())
                {
                    result = false;
                }

                run.GetRuns().bedi(130);
            }
        }

        return result;
    }
}
