using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPolygonalBoundedHalfSpace2X3 : IfcHalfSpaceSolid2X3, IBoundedHalfSpaceShape, IBoundedSpaceEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcAxis2Placement3D2X3 fyls;
        private IfcBoundedCurve2X3 fylt;
        [EntityAttribute]
        public IfcAxis2Placement3D2X3 Position { get { return this.fyls; } set { this.fyls = value; } }

        [EntityAttribute]
        public IfcBoundedCurve2X3 PolygonalBoundary { get { return this.fylt; } set { this.fylt = value; } }
    }
}
