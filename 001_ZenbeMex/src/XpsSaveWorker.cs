/*
 * Saves a document as XPS in three steps: Initialize must come first, keeping the context and
 * creating the ContentWalker, WriteBlock exports each block through it as a Drawable, and Complete
 * flushes the walker, passes any signature to a writer built on the walker's index, writes that
 * index to the output stream and returns fixed output parameters.
 */
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Saving;

/// <summary>
/// Renders document to XPS.
/// </summary>
internal sealed class XpsSaveWorker : SaveOperation
{
    private ContentWalker walker;
    private SaveContext context;

    public XpsSaveWorker()
    {
    }

    protected override void Initialize(SaveContext d, SaveArgs e)
    {
        this.context = d;
        this.walker = CreateWalker(d, e);
    }

    protected override void WriteBlock(BlockData d)
    {
        this.walker.Export((Drawable)d);
    }

    protected override SaveOutputParameters Complete()
    {
        this.walker.Flush();

        var options = this.context.saveOptions as XpsSaveOptions;
        if (options?.DigitalSignatureDetails != null)
        {
            var signature = options.DigitalSignatureDetails.fhqa();
            if (signature != null)
            {
                var xpsDigitalSignature = new DigitalSignatureWriter5(this.walker.GetIndex());

                xpsDigitalSignature.bcje(signature);
            }
        }

        this.walker.GetIndex().awmg(this.context.outputStream);

        return new SaveOutputParameters(StringTable2.Lookup(-2076874969));
    }

    private static ContentWalker CreateWalker(SaveContext d, SaveArgs e)
    {
        // This cast throws for options of another type, while Complete reads them with as and
        // skips signing.
        var options = (XpsSaveOptions)d.saveOptions;

        return new ContentWalker(e, options.fifs(d.SourceDocument));
    }
}
