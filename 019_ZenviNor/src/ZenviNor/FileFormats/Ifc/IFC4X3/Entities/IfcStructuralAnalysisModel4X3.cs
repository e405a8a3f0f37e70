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
    public class IfcStructuralAnalysisModel4X3 : IfcSystem4X3 {

        // fields

        private Nullable<IfcAnalysisModelTypeEnum4X3> PredefinedType_;
        private IfcAxis2Placement3D4X3 OrientationOf2DPlane_;
        private IfcCollection<IfcStructuralLoadGroup4X3> LoadedBy_;
        private IfcCollection<IfcStructuralResultGroup4X3> HasResults_;
        private IfcObjectPlacement4X3 SharedPlacement_;

        // explicit attributes

        [EntityAttributeAttribute]
        public Nullable<IfcAnalysisModelTypeEnum4X3> PredefinedType { get => this.PredefinedType_; set => this.PredefinedType_ = value; }

        [EntityAttributeAttribute]
        public IfcAxis2Placement3D4X3 OrientationOf2DPlane { get => this.OrientationOf2DPlane_; set => this.OrientationOf2DPlane_ = value; }

        [EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcStructuralLoadGroup4X3))]
        public IfcCollection<IfcStructuralLoadGroup4X3> LoadedBy { get => this.LoadedBy_; set => this.LoadedBy_ = value; }

        [EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcStructuralResultGroup4X3))]
        public IfcCollection<IfcStructuralResultGroup4X3> HasResults { get => this.HasResults_; set => this.HasResults_ = value; }

        [EntityAttributeAttribute]
        public IfcObjectPlacement4X3 SharedPlacement { get => this.SharedPlacement_; set => this.SharedPlacement_ = value; }
    }

}
