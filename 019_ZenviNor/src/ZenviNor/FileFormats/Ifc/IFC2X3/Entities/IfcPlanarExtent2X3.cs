using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
/// <summary>
/// A geometric primitive for planar extents. An extent defines a bounded, but not necessarily complete region of a planar surface.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPlanarExtent2X3 : IfcGeometricRepresentationItem2X3, IIfcSizedEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcLengthMeasure2X3 fylg;
        private IfcLengthMeasure2X3 fylh;
        double IIfcSizedEntity.GetWidth() { return this.SizeInX.Value; }
        double IIfcSizedEntity.GetHeight() { return this.SizeInY.Value; }

        /// <summary>
        /// The size of the extent in a local X direction.
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure2X3 SizeInX { get { return this.fylg; } set { this.fylg = value; } }

        /// <summary>
        /// The size of the extent in a local Y direction.
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure2X3 SizeInY { get { return this.fylh; } set { this.fylh = value; } }
    }
}
