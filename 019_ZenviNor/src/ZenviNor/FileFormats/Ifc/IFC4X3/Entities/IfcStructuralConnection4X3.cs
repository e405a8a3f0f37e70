using System;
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
    public abstract class IfcStructuralConnection4X3 : IfcStructuralItem4X3 {

        // fields

        private IfcBoundaryCondition4X3 AppliedCondition_;

        // explicit attributes

        [EntityAttributeAttribute]
        public IfcBoundaryCondition4X3 AppliedCondition { get => this.AppliedCondition_; set => this.AppliedCondition_ = value; }

        // efficient subobjects

        private Boolean Is_(IfcRelConnectsStructuralMember4X3 x)
        {
            return ((object)x.RelatedStructuralConnection != null) && x.RelatedStructuralConnection.Equals(this);
        }
    }

}
