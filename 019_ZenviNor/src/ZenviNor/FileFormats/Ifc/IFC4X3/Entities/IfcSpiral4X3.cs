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
    public abstract class IfcSpiral4X3 : IfcCurve4X3 {

        // fields

        private IfcAxis2Placement4X3 Position_;

        // explicit attributes

        [EntityAttributeAttribute]
        public IfcAxis2Placement4X3 Position { get => this.Position_; set => this.Position_ = value; }
    }

}
