/*
 * Base for preview operations that passes the preview process type to the base operation and
 * stores a previewer, preview options and a list of signature meta-info. Apply hands the whole
 * processor to the previewer's RenderPreviewPages. Whatever options and meta-info are stored at
 * that moment can then be read back through the getters.
 */
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

internal abstract class PreviewProcessor : SignatureOperation
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PreviewOptions previewOptions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IVisitor previewer;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<SignatureMetaInfo> signedSignatures;

    protected PreviewProcessor(IVisitor previewer, IValueSetter load, ISignatureFactory config, SignatureSettings settings) 
        : base(ProcessType.Preview, load, config, settings)
    {
        // The previewer is set only here, because its setter is private; a null previewer makes
        // Apply do nothing.
        this.SetSignatureHandler(previewer);
    }

    /// <summary>
    /// Gets preview options
    /// </summary>
    internal PreviewOptions GetPreviewOptions()
    {
        return this.previewOptions;
    }

    /// <summary>
    /// Sets preview options
    /// </summary>
    /// <param name="value"></param>
    internal void SetPreviewOptions(PreviewOptions value)
    {
        this.previewOptions = value;
    }

    /// <summary>
    /// Gets Previewer
    /// </summary>
    internal IVisitor GetSignatureHandler()
    {
        return this.previewer;
    }

    void SetSignatureHandler(IVisitor value)
    {
        this.previewer = value;
    }

    /// <summary>
    /// Gets signedSignatures
    /// </summary>
    internal List<SignatureMetaInfo> GetMetaInfos()
    {
        // Returns the stored list reference, which is null until SetMetaInfos is called.
        return this.signedSignatures;
    }

    /// <summary>
    /// Sets signed signatures
    /// </summary>
    /// <param name="value"></param>
    internal void SetMetaInfos(List<SignatureMetaInfo> value)
    {
        this.signedSignatures = value;
    }

    /// <summary>
    /// Renders preview pages through the previewer
    /// </summary>
    internal void Apply()
    {
        // With no previewer there is nothing to render to, so the call returns quietly instead of
        // throwing.
        if (this.GetSignatureHandler() == null)
        {
            return;
        }

        this.GetSignatureHandler().RenderPreviewPages(this);
    }
}
