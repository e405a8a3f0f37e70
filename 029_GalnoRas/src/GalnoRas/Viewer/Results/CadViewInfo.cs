using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// CAD file view information.
    /// </summary>
    [Serializable]
    public class CadViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's pages.</param>
        /// <param name="layers">Drawing layers.</param>
        /// <param name="layouts">Drawing layouts.</param>
        public CadViewInfo(FileType fileType, List<Page> pages, List<Layer> layers, List<Layout> layouts) : base(fileType, pages)
        {
            // Both lists are required but may be empty. The base constructor has already checked
            // the file type and pages before these checks run.
            if (layers == null)
            {
                throw new ArgumentNullException("layers");
            }
            if (layouts == null)
            {
                throw new ArgumentNullException("layouts");
            }

            // The lists are stored by reference, not copied.
            Layers = layers;
            Layouts = layouts;
        }

        /// <summary>
        /// Gets or sets the layers.
        /// </summary>
        /// <value>The layers.</value>
        public List<Layer> Layers { get; set; }

        /// <summary>
        /// Gets or sets the layouts.
        /// </summary>
        /// <value>The layouts.</value>
        public List<Layout> Layouts { get; set; }
    }
}
