/*
 * Abstract base that owns a list of image frames and declares the signature operations. Signature
 * calls CreateContent on every read rather than caching the result. Close disposes each frame
 * through Dispose6 and then empties the same list, so Count drops to zero and the list object
 * stays in place.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Implements an abstract container of signature content together with its image frames.
/// </summary>
internal abstract class SignatureContainer : ISignatureHost
{
    private List<IImageFrame> items;

    public abstract SignatureInfo Settings { get; }

    public abstract ISignatureHost Add3(IDocumentProperties2 properties);

    protected abstract object CreateContent();

    public abstract void Save7(Stream stream, GalnoRas.Signature.Options.SaveOptions saveOptions = null);

    public SignatureContainer()
    {
        // Starts with an empty list; SetItems lets the assembly swap in another list later.
        this.SetItems(new List<IImageFrame>());
    }

    public object Signature
    {
        get { return this.CreateContent(); }
    }

    public List<IImageFrame> Items
    {
        get { return this.items; }
    }

    internal void SetItems(List<IImageFrame> value)
    {
        this.items = value;
    }

    /// <inheritdoc />
    public int Count
    {
        get { return this.Items.Count; }
    }

    /// <inheritdoc />
    public virtual void Close()
    {
        // Frames are disposed before the list is cleared, so no frame is dropped without being
        // disposed.
        foreach (var frame in this.Items)
        {
            frame.Dispose6();
        }

        this.Items.Clear();
    }
}
