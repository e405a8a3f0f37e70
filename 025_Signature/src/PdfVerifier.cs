/*
 * Resets every PDF verify option to invalid, then walks each image resource on each page and
 * raises progress once per resource. The result is the option collection's IsValid.
 */
using DraneZo;
using GalnoRas.Signature.Options;

internal sealed class PdfVerifier : SingletonBase<PdfVerifier>, IVerifier
{
    public bool Verify(VerifyOptionsHolder holder)
    {
        Document document = holder.GetDocument() as Document;
        foreach (VerifyOptions current in holder.VerifyOptions().GetItems())
        {
            (current as PDFVerifyDigitalOptions).SetValid(false);
        }
        foreach (Page page in document.Pages)
        {
            foreach (object image in page.Resources.Images)
            {
                XForm form = (XForm)image;
                holder.RaiseProgress();
            }
        }
        return holder.VerifyOptions().IsValid;
    }
}
