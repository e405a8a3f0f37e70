/*
 * Takes three values from a paragraph walker at construction by calling GetPrevious three times;
 * the call order decides which value becomes the key, which is wrapped as metadata and which
 * serves as the layout.
 */
using ZenbeMex.Layout;
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class ResourceBundle
    {
        private readonly ResourceKey2 resourceKey;

        private readonly CertificateChain metadata;

        private readonly IColumnLayout layout;

        public ResourceBundle(IParagraphWalker fieldState)
        {
            resourceKey = (ResourceKey2)fieldState.GetPrevious();
            metadata = CertificateChain.Wrap(fieldState.GetPrevious().zip());
            layout = (IColumnLayout)fieldState.GetPrevious();
        }

        public ResourceKey2 GetShape()
        {
            return resourceKey;
        }

        public CertificateChain GetMetadata()
        {
            return metadata;
        }

        public IArchiveHolder GetPaletteEntry(int place)
        {
            // Builds a holder on each call from the stored layout, passing 0, false and the given
            // place.
            return StructureFactory.awwv(layout, 0, false, place);
        }
    }
}
