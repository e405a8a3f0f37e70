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
    public class IfcStairFlight4X3 : IfcBuiltElement4X3 {

        // fields

        private IfcInteger4X3 NumberOfRisers_;
        private IfcInteger4X3 NumberOfTreads_;
        private IfcPositiveLengthMeasure4X3 RiserHeight_;
        private IfcPositiveLengthMeasure4X3 TreadLength_;
        private Nullable<IfcStairFlightTypeEnum4X3> PredefinedType_;

        // explicit attributes

        [EntityAttributeAttribute]
        public IfcInteger4X3 NumberOfRisers { get => this.NumberOfRisers_; set => this.NumberOfRisers_ = value; }

        [EntityAttributeAttribute]
        public IfcInteger4X3 NumberOfTreads { get => this.NumberOfTreads_; set => this.NumberOfTreads_ = value; }

        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure4X3 RiserHeight { get => this.RiserHeight_; set => this.RiserHeight_ = value; }

        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure4X3 TreadLength { get => this.TreadLength_; set => this.TreadLength_ = value; }

        [EntityAttributeAttribute]
        public Nullable<IfcStairFlightTypeEnum4X3> PredefinedType { get => this.PredefinedType_; set => this.PredefinedType_ = value; }
    }

}
