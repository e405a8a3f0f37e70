/*
 * Create returns a new FileHandle wrapping the given text on every call.
 */
namespace ZenbeMex
{
    internal sealed class ElementFactory : IDocumentLookup
    {
        public ElementFactory()
            : base()
        {
        }

        public IFontNames Create(string text)
        {
            return new FileHandle(text);
        }
    }
}
