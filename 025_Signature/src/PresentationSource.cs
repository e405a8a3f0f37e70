/*
 * A verify holder that keeps an Aspose.Slides Presentation; its OnFinalizeState installs the
 * SlidesPresentationLoader instance as the page counter.
 */
using Aspose.Slides;
using GalnoRas.Signature.Domain;

internal sealed class PresentationSource : VerifyOptionsHolder
{
    private Presentation presentation;

    internal Presentation GetPresentation()
    {
        return this.presentation;
    }

    internal void SetPresentation(Presentation value)
    {
        this.presentation = value;
    }

    internal override void OnFinalizeState()
    {
        this.SetPageCounter((ISaveHandler) SingletonBase<SlidesPresentationLoader>.Instance());
    }
}
