/*
 * Carries what a signing run needs on top of SignatureOperation: the output context, save options,
 * signing option collection and save handler, each stored through a plain setter. The page limit
 * is taken from the option collection, and Prepare runs the base preparation before setting the
 * save size to zero.
 */
using GalnoRas.Signature.Options;

internal class SigningContext : SignatureOperation
{
    private OutputStreamContext outputContext;

    private SaveOptions saveOptions;

    private SignatureOptionsCollection signOptionsCollection;

    private ISaveHandler saveHandler;

    public SigningContext()
    {
    }

    public OutputStreamContext GetOutputContext()
    {
        return this.outputContext;
    }

    public void SetOutputContext(OutputStreamContext value)
    {
        this.outputContext = value;
    }

    public SaveOptions GetSaveOptions()
    {
        return this.saveOptions;
    }

    public void SetSaveOptions(SaveOptions value)
    {
        this.saveOptions = value;
    }

    public SignatureOptionsCollection GetSignOptions()
    {
        return this.signOptionsCollection;
    }

    public void SetSignOptions(SignatureOptionsCollection value)
    {
        this.signOptionsCollection = value;
    }

    internal ISaveHandler GetSaveHandler()
    {
        return this.saveHandler;
    }

    internal void SetSaveHandler(ISaveHandler value)
    {
        this.saveHandler = value;
    }

    internal override int GetMaxPageNumber()
    {
        // Throws if the sign options were never set, since the collection is used directly.
        return this.GetSignOptions().GetMaxPageNumber();
    }

    internal virtual void Finish()
    {
    }

    internal override void OnFinalizeState()
    {
    }

    internal override void Prepare()
    {
        base.Prepare();
        // Runs after base.Prepare and needs save options to be set beforehand.
        this.GetSaveOptions().SetSizeMb(0);
    }
}
