using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
/// <summary>
/// An IfcPolyLoop is a loop that is defined by a set of vertices connected by straight lines.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPolyLoop2X3 : IfcLoop2X3, IPolyLoopPoints, GeometryData3, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcCartesianPoint2X3> fylo;
        IfcCollection<IValueSeries> IPolyLoopPoints.GetEntities() { return this.Polygon.Select<IValueSeries>(point => point); }

        /// <summary>
        /// List of vertices that are ordered in defining the loop.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint2X3))]
        public IfcCollection<IfcCartesianPoint2X3> Polygon { get { return this.fylo; } set { this.fylo = value; } }
    }
}
