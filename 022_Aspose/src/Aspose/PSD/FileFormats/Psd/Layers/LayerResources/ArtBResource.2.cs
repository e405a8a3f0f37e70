using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    ///<summary>
    /// Layer resource, which holds an information about a artboard 
    /// The ArtbResource types: "artb", 0x61727462, 1634890850
    /// </summary>
    public sealed class ArtBResource : BaseArtboardInfoResource
    {
        /// <summary>
        /// ArtBResource TypeToolKey - 1634890850 or 0x61727462 or 'artb'
        /// </summary>
        public const int TypeToolKey = 1634890850;

        /// <summary>
        /// Initializes a new instance of the <see cref="Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ArtBResource"/> class.
        /// </summary>
        public ArtBResource() : base(TypeToolKey)
        {
            // New artboard resources start with background type 1 and an opaque gray of 83, 83,
            // 83, so a freshly created artboard has a defined background before any descriptor
            // data is read.
            ArtboardBackgroundType = 1;
            // This goes through the Color setter, so it writes into the packed descriptor rather
            // than a backing field; the base constructor must have set up m_packedOSTypeStructure
            // first.
            Color = Color.FromArgb(255, 83, 83, 83);
        }

        #region ImportAndExportHelperMethodsAndFields

        /// <summary>
        /// Gets a rectangle of the artboard 
        /// </summary>
        internal RectangleF GetBounds()
        {
            // The bounds are stored under a descriptor key, not in a field, so reading and writing
            // must use the same decoded key or a set value will not be found again.
            return OSTypeStructure.GetRectangleFFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109664287));
        }

        /// <summary>
        /// Sets a rectangle of the artboard 
        /// </summary>
        internal void SetBounds(RectangleF bounds)
        {
            OSTypeStructure.UnpackToObject(bounds, m_packedOSTypeStructure, StringTable.DecodeString(2109664287));
        }

        /// <summary>
        /// Gets a list of the artboard items
        /// </summary>
        internal List<OSTypeStructure> GetItems()
        {
            // Items are read back through the guide unpacker, so the list under this key has the
            // same layout as guides.
            return OSTypeStructure.UnpackGuidesFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109664306));
        }

        /// <summary>
        /// Sets a list of the artboard items
        /// </summary>
        internal void SetItems(List<OSTypeStructure> items)
        {
            OSTypeStructure.UnpackToObject(items, m_packedOSTypeStructure, StringTable.DecodeString(2109664306));
        }

        /// <summary>
        /// Gets a label of the artboard 
        /// </summary>
        internal string GetLabel()
        {
            // The label is held in the same packed descriptor as bounds and items, so every
            // accessor edits one shared structure.
            return OSTypeStructure.GetStringFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109664289));
        }

        /// <summary>
        /// Sets a label of the artboard 
        /// </summary>
        internal void SetLabel(string label)
        {
            OSTypeStructure.UnpackToObject(label, m_packedOSTypeStructure, StringTable.DecodeString(2109664289));
        }

        #endregion ImportAndExportHelperMethodsAndFields

        #region PublicProperties

        /// <summary>
        /// Gets or sets a color
        /// </summary>
        public Color Color
        {
            // The color lives in the packed descriptor; the getter reads it back each time, so a
            // change made through the setter shows up on the next get.
            get { return OSTypeStructure.GetColorFromDesc(m_packedOSTypeStructure, StringTable.DecodeString(2109622944)); }
            set { OSTypeStructure.UnpackToObject(value, m_packedOSTypeStructure, StringTable.DecodeString(2109622944)); }
        }

        /// <summary>
        /// Gets or sets type of the artboard background 
        /// </summary>
        public int ArtboardBackgroundType
        {
            // The background type is stored as an enum entry and comes back as a plain int; values
            // are passed through unchecked.
            get { return OSTypeStructure.UnpackEnum(m_packedOSTypeStructure, StringTable.DecodeString(2109664350)); }
            set { OSTypeStructure.UnpackToObject(value, m_packedOSTypeStructure, StringTable.DecodeString(2109664350)); }
        }

        #endregion PublicProperties
    }
}
