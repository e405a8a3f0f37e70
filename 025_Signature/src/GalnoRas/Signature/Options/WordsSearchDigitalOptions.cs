/*
 * Digital search options whose constructor sets DocumentPageNumber to 1.
 */
namespace GalnoRas.Signature.Options
{
    public class WordsSearchDigitalOptions : SearchDigitalOptions
    {
        public WordsSearchDigitalOptions()
        {
            DocumentPageNumber = 1;
        }
    }
}
