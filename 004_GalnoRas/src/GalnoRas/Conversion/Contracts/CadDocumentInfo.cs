using System.Collections.Generic;
using System.Runtime.InteropServices;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents general information about a CAD document.
    /// </summary>
    [ComVisible(false)]
    public class CadDocumentInfo : DocumentInfo
    {
        #region Internal Constructors

        /// <summary>
        /// PagesCount is always 1 for a CAD image. Layouts and Layers stay empty unless the image
        /// is a EldeTix.
        /// </summary>
        internal CadDocumentInfo(ZenviNor.Image image, FileType fileType, long fileSize) : base(fileType, fileSize)
        {
            this.Height = image.Height;
            this.Width = image.Width;
            PagesCount = 1;
            var layouts = new List<string>();
            this.Layers = new List<string>();
            if (image is ZenviNor.FileFormats.Cad.EldeTix eldeTix)
            {
                foreach (var layout in eldeTix.Layouts.Values)
                {
                    // Null layout entries are skipped, so Layouts can hold fewer names than
                    // eldeTix.Layouts.
                    if (layout != null)
                    {
                        layouts.Add(layout.LayoutName);
                    }
                }
                // Replaces the empty list set above with the layer names from the drawing.
                this.Layers = eldeTix.Layers.GetLayersNames();
            }
            this.Layouts = layouts;
        }

        #endregion

        /// <summary>
        /// Gets the 'Width' property.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the 'Height' property.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Gets the 'Layouts' property.
        /// </summary>
        public IList<string> Layouts { get; private set; }

        /// <summary>
        /// Gets the 'Layers' property.
        /// </summary>
        public IList<string> Layers { get; private set; }
    }
}
