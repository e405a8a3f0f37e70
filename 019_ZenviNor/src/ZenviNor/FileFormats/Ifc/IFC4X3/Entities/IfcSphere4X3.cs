using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Enumeration;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Select;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.ReverseAttr;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.KeyedCollection;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.GeometricModelResource;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSphere4X3 : IfcCsgPrimitive3D4X3, IIfcCurveLike, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner {

        // fields

        private IfcPositiveLengthMeasure4X3 Radius_;

        // explicit attributes

        double IIfcCurveLike.GetMass() => this.Radius.Value.Value;

        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure4X3 Radius { get => this.Radius_; set => this.Radius_ = value; }
    }

}
