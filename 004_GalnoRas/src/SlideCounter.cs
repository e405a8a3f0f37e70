/*
 * For a Presentation with existing items, links digital signatures, deletes the old ones and
 * returns the number linked; every other case, previews included, yields zero.
 */
using Aspose.Slides;

internal sealed class SlideCounter : TypeCache<SlideCounter>, ISizeResolver
{
    public int Resolve(SignatureOperation2 operation)
    {
        int num = 0;
        if (operation.GetDocument().GetSource() is Presentation)
        {
            if (operation.GetDocument2().GetItems().Count > 0)
            {
                int linkedCount = operation.LinkDigitalSignatures();
                num += linkedCount;
                // Old signatures are deleted only after linking has finished.
                operation.DeleteOldDigitalSignatures();
            }
        }
        return num;
    }

    public int Resolve(PreviewProcessor processor) => 0;
}
