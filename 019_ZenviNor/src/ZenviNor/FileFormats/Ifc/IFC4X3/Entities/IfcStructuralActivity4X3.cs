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
    public abstract class IfcStructuralActivity4X3 : IfcProduct4X3 {

        // fields

        private IfcStructuralLoad4X3 AppliedLoad_;
        private Nullable<IfcGlobalOrLocalEnum4X3> GlobalOrLocal_;

        // explicit attributes

        [EntityAttributeAttribute]
        public IfcStructuralLoad4X3 AppliedLoad { get => this.AppliedLoad_; set => this.AppliedLoad_ = value; }

        [EntityAttributeAttribute]
        public Nullable<IfcGlobalOrLocalEnum4X3> GlobalOrLocal { get => this.GlobalOrLocal_; set => this.GlobalOrLocal_ = value; }

        // efficient subobjects

        private Boolean Is_(IfcRelConnectsStructuralActivity4X3 x)
        {
            return ((object)x.RelatedStructuralActivity != null) && x.RelatedStructuralActivity.Equals(this);
        }
    }

}
