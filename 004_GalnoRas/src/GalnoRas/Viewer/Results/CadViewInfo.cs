/*
 * Extends the shared view result with the drawing's layers and layouts. The file type and pages go
 * to the ViewInfo base, and both lists are kept by reference after null checks.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class CadViewInfo : ViewInfo
    {
        private List<Layer> layers;
        private List<Layout> layouts;

        public CadViewInfo(FileType fileType, List<Page> pages, List<Layer> layers, List<Layout> layouts) : base(fileType, pages)
        {
            // Both lists must be non-null at construction, though either may be empty; the public
            // setters skip these checks.
            if (layers == null)
            {
                throw new ArgumentNullException(nameof(layers));
            }
            if (layouts == null)
            {
                throw new ArgumentNullException(nameof(layouts));
            }
            this.Layers = layers;
            this.Layouts = layouts;
        }

        public List<Layer> Layers
        {
            get
            {
                return this.layers;
            }
            set
            {
                this.layers = value;
            }
        }

        public List<Layout> Layouts
        {
            get
            {
                return this.layouts;
            }
            set
            {
                this.layouts = value;
            }
        }
    }
}
