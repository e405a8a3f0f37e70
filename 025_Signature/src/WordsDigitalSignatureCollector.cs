/*
 * Wraps each non-null digital signature of the handler's document in a WordsDigitalSignature and
 * adds it to the given container. It returns that same container, so results accumulate on what it
 * already holds. The handler must be an ImageSignatureSearch.
 */
using ZenbeMex.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using DigitalSignature = ZenbeMex.DigitalSignature;

internal sealed class WordsDigitalSignatureCollector : SingletonBase<WordsDigitalSignatureCollector>, ISearchHandler
{
    public GalnoRas.Signature.Domain.SearchResult CollectDigitalSignatures(GalnoRas.Signature.Domain.SearchResult container, SearchOptionsHolder handler)
    {
        foreach (DigitalSignature ds in (handler as ImageSignatureSearch).GetDocument3().DigitalSignatures)
        {
            if (ds != null)
            {
                GalnoRas.Signature.Domain.WordsDigitalSignature objDs = new GalnoRas.Signature.Domain.WordsDigitalSignature(ds);

                container.Add(objDs);
            }
        }

        return container;
    }
}
