/*
 * Exposes the values of an artboard layer resource as typed getter and setter pairs over the
 * descriptor held in the inherited m_packedOSTypeStructure field. Each pair works on one entry,
 * found by a key from StringTable.DecodeString. The getter reads it through a type-specific
 * OSTypeStructure helper, and the setter writes it through OSTypeStructure.UnpackToObject. The
 * getter and setter of a value share the same key id, so changing one id means changing the other
 * too, or values written could no longer be read back. The class keeps no state of its own beyond
 * that shared descriptor.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Layer resource, which holds an information about a artboard 
    /// The ArtDResource types: "artd", 0x61727464, 1634890852
    /// </summary>
    public sealed class ArtDResource : BaseArtboardInfoResource
    {
        /// <summary>
        /// ArtDResource TypeToolKey - 1634890852 or 0x61727464 or 'artd'
        /// </summary>
        public const int TypeToolKey = 1634890852;

        /// <summary>
        /// Initializes a new instance of the <see cref="Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ArtDResource"/> class.
        /// </summary>
        public ArtDResource() : base(TypeToolKey)
        {
        }

        /// <summary>
        /// Gets an index
        /// </summary>
        internal int GetIndex()
        {
            // The index is read through UnpackEnum, so it comes back as a plain int from the same
            // descriptor entry that SetIndex writes.
            return OSTypeStructure.UnpackEnum(m_packedOSTypeStructure, StringTable.DecodeString(2109664379));
        }

        /// <summary>
        /// Sets an index
        /// </summary>
        internal void SetIndex(int index)
        {
            OSTypeStructure.UnpackToObject(index, m_packedOSTypeStructure, StringTable.DecodeString(2109664379));
        }

        /// <summary>
        /// Gets an origin
        /// </summary>
        internal PointF GetOrigin()
        {
            // Origin and offset are both PointF values read by GetPointFFromDesc, but under
            // different keys, so each is stored and updated on its own.
            return OSTypeStructure.GetPointFFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109664358));
        }

        /// <summary>
        /// Sets an origin
        /// </summary>
        internal void SetOrigin(PointF origin)
        {
            OSTypeStructure.UnpackToObject(origin, m_packedOSTypeStructure, StringTable.DecodeString(2109664358));
        }

        /// <summary>
        /// Gets an offset
        /// </summary>
        internal PointF GetOffset()
        {
            return OSTypeStructure.GetPointFFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662105));
        }

        /// <summary>
        /// Sets an offset
        /// </summary>
        internal void SetOffset(PointF offset)
        {
            OSTypeStructure.UnpackToObject(offset, m_packedOSTypeStructure, StringTable.DecodeString(2109662105));
        }

        /// <summary>
        /// The visibility, lock, expansion and floating flags are each a separate boolean entry,
        /// read by GetBoolFromDesc and written back under the same key by the matching setter.
        /// </summary>
        internal bool GetIsVisible()
        {
            return OSTypeStructure.GetBoolFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662090));
        }

        internal void SetIsVisible(bool isVisible)
        {
            OSTypeStructure.UnpackToObject(isVisible, m_packedOSTypeStructure, StringTable.DecodeString(2109662090));
        }

        internal bool GetIsLocked()
        {
            return OSTypeStructure.GetBoolFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662114));
        }

        internal void SetIsLocked(bool isLocked)
        {
            OSTypeStructure.UnpackToObject(isLocked, m_packedOSTypeStructure, StringTable.DecodeString(2109662114));
        }

        internal bool GetIsExpanded()
        {
            return OSTypeStructure.GetBoolFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662164));
        }

        internal void SetIsExpanded(bool isExpanded)
        {
            OSTypeStructure.UnpackToObject(isExpanded, m_packedOSTypeStructure, StringTable.DecodeString(2109662164));
        }

        internal bool GetIsFloating()
        {
            return OSTypeStructure.GetBoolFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662194));
        }

        internal void SetIsFloating(bool isFloating)
        {
            OSTypeStructure.UnpackToObject(isFloating, m_packedOSTypeStructure, StringTable.DecodeString(2109662194));
        }

        internal Color GetTint()
        {
            // Tint is read as a Color through GetColorFromDesc, the same helper ArtBResource uses
            // for its Color property, but under a different key, so the two colors never overwrite
            // each other.
            return OSTypeStructure.GetColorFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109662188));
        }

        internal void SetTint(Color tint)
        {
            OSTypeStructure.UnpackToObject(tint, m_packedOSTypeStructure, StringTable.DecodeString(2109662188));
        }

        internal int GetPadding()
        {
            // Padding, like the index, is read through UnpackEnum and returned as an int, and
            // SetPadding takes that same int form back.
            return OSTypeStructure.UnpackEnum(m_packedOSTypeStructure, StringTable.DecodeString(2109662011));
        }

        internal void SetPadding(int padding)
        {
            OSTypeStructure.UnpackToObject(padding, m_packedOSTypeStructure, StringTable.DecodeString(2109662011));
        }
    }
}
