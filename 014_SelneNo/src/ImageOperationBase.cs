/// <summary>
/// Base class for operations applied to a document.
/// </summary>
internal abstract class ImageOperationBase : IAcceptor
{
    public virtual void Accept(DocumentBase document)
    {
        ProfileHolder.GetInstance().GetProfile().IsActive();
    }

    /// <summary>
    /// An active profile allows processing even when the document is not ready.
    /// </summary>
    protected bool ShouldProcess(DocumentBase document)
    {
        if (ProfileHolder.GetInstance().GetProfile().IsActive())
        {
            return true;
        }

        return document.IsReady;
    }
}
