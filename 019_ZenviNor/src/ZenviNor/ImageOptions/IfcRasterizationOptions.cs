/*
 * Adds IFC-specific rendering settings to the shared vector options: which layouts to draw and
 * which Plane to view from, with Top as the default.
 */
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.ImageOptions
{
    public class IfcRasterizationOptions : VectorRasterizationOptions, IRasterizationOptions
    {
        private string[] layouts;
        private Plane plane = Plane.Top;

        public IfcRasterizationOptions()
        { }

        /// <summary>
        /// There is no default, so this stays null until it is set.
        /// </summary>
        public string[] Layouts
        {
            get { return this.layouts; }
            set { this.layouts = value; }
        }

        public Plane Plane
        {
            get { return this.plane; }
            set { this.plane = value; }
        }
    }
}
