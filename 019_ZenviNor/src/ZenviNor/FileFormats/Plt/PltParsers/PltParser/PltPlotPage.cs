namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Cad.CadObjects;
    using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
    using ZenviNor.Primitives;

    /// <summary>
    /// Page of the <see cref="PltImage"/>
    /// </summary>
    public class PltPlotPage
    {
        private readonly List<PltPlotObject> m_entities;
        private PlotBounds m_bounds;
        private string m_name;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotPage"/> class.
        /// </summary>
        /// <param name="objects"> The objects. </param>
        public PltPlotPage(PltPlotObject[] objects)
        {
            // A null array yields an empty page rather than an error.
            this.m_entities = new List<PltPlotObject>();
            if (objects != null)
            {
                this.m_entities.AddRange(objects);
            }

            // The bounds are built from this page, so the entity list must be filled first.
            this.m_bounds = new PlotBounds(this);
        }

        internal string GetName()
        {
            return this.m_name;
        }

        private void SetName(string value)
        {
            this.m_name = value;
        }

        /// <summary>
        /// The lower extent comes from the bounds helper and is copied into a CAD point.
        /// </summary>
        internal Cad3DPoint GetMinPoint()
        {
            Point3D minPoint = this.m_bounds.Min();
            return new Cad3DPoint(minPoint.X, minPoint.Y, minPoint.Z);
        }

        internal Cad3DPoint GetMaxPoint()
        {
            Point3D maxPoint = this.m_bounds.Max();
            return new Cad3DPoint(maxPoint.X, maxPoint.Y, maxPoint.Z);
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <value>
        /// The entities.
        /// </value>
        public PltPlotObject[] Entities => this.m_entities.ToArray();
    }
}
