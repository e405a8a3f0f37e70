/*
 * Runs one page layout job with a writer that is disposed by the using block. When exmd or exlx is
 * set, a first pass through LayoutOptions6.dnbu may end the job early, or its result may be fed to
 * OpcodeTranslator. After that, StepRunner produces the ShapeGroup.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Tables;
using System.Drawing;

internal class PageLayoutJob : LayoutJobBase
{
    public PageLayoutJob(LayoutContext4 context, DrawingOptions options)
        : base(context, options)
    {
    }

    protected override ShapeGroup ComputeResult()
    {
        using (IDocumentWriter writer = CreateWriter())
        {
            if (eevc().exmd() || eevc().exlx())
            {
                LayoutResult2 wordInfo = LayoutOptions6.dnbu(eevb(), eevc().exmd(), writer);
                // This early exit applies only when exmd is set and dqeq holds. It sets
                // eeuw(true), logs the dqer text as a layout warning, and returns null without
                // running StepRunner.
                if (eevc().exmd() && wordInfo.dqeq())
                {
                    this.eeuw(true);
                    eevb().Layout().beti(LogLevel.Warning, LogCategory.Layout, wordInfo.dqer());
                    return null;
                }

                if (wordInfo.dqeu())
                {
                    OpcodeTranslator.Run(eevb(), wordInfo, writer);
                }
            }

            var r = new StepRunner(eevb(), writer, eevc().exmd());
            r.amna();
            // amna must run before amnc and amnb are read; amnc then decides the eeuw flag.
            this.eeuw(r.amnc());
            return r.amnb();
        }
    }

    private IDocumentWriter CreateWriter()
    {
        // A hidden item gets the shared EmptySource.cbmi instead of a real writer.
        if (!eevb().IsVisible())
            return EmptySource.cbmi;

        if (!eevc().exly())
            return new NodeKindFilter(eeuz(), eeuz().craa().Size, eevc().exmb());

        return new EmbeddedImage2(eeuz(), eeuz().craa().Size);
    }
}
