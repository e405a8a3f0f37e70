using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents a VCard metadata package.
    /// </summary>
    [ComVisible(false)]
    public sealed class VCardPackage : VCardBasePackage
    {
        /// <summary>
        /// The cards are stored under the "Cards" key, and the Cards property reads that same key
        /// back as an array.
        /// </summary>
        internal VCardPackage(VCardCard[] cards)
        {
            SetValue("Cards", cards);
        }

        /// <summary>
        /// Gets collection of embedded vCards.
        /// </summary>
        public VCardCard[] Cards => GetValue("Cards").ToArray<VCardCard>();
    }
}
