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
/// Defines the origin of a local coordinate system or an object coordinate system. The supertype IfcPlacement is abstract and should not be instantiated itself.
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public abstract class IfcPlacement2X3 : IfcGeometricRepresentationItem2X3, IUnitEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCartesianPoint2X3 fyle;
        IValueSeries IUnitEntity.GetUnit() { return this.Location; }

        /// <summary>
        /// Reference to the Cartesian coordinates of the origin of the coordinate system.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint2X3 Location { get { return this.fyle; } set { this.fyle = value; } }
    }
}
