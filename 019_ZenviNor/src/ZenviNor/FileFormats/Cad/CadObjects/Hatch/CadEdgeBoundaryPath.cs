using ZenviNor.Primitives;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad edge boundery path.
    /// </summary>
    [ComVisible(false)]
    public class CadEdgeBoundaryPath : ICadBoundaryPath
    {
        /// <summary>
        /// Number of edges
        /// </summary>
        private int numberOfEdges;
        /// <summary>
        /// Edge types
        /// </summary>
        private List<short> edgeTypes;
        /// <summary>
        /// Boundary path entities
        /// </summary>
        private List<ICadBoundaryPathEntity> objects;
        /// <summary>
        /// Gets or sets boundary path entities.
        /// </summary>
        public List<ICadBoundaryPathEntity> Objects { get => this.objects ??= new List<ICadBoundaryPathEntity>(); set => this.objects = value; }
        /// <summary>
        ///  Gets or sets number of edges.
        /// </summary>
        public int NumberOfEdges { get => this.numberOfEdges; set { this.Objects.Capacity = this.EdgeTypes.Capacity = this.numberOfEdges = value; } }
        /// <summary>
        /// Gets or sets edge types.
        /// </summary>
        public List<short> EdgeTypes { get => this.edgeTypes ??= new List<short>(); set => this.edgeTypes = value; }
    }
}
