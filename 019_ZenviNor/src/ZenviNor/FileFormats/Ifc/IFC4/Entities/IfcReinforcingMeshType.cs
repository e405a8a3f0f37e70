namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReinforcingMeshType : IfcReinforcingElementType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReinforcingMeshTypeEnum> predefinedType;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure meshLength;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure meshWidth;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure longitudinalBarNominalDiameter;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure transverseBarNominalDiameter;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure longitudinalBarCrossSectionArea;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure transverseBarCrossSectionArea;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure longitudinalBarSpacing;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure transverseBarSpacing;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel bendingShapeCode;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect> bendingParameters;
        
        [IfcAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReinforcingMeshTypeEnum> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure MeshLength
        {
            get
            {
                return this.meshLength;
            }
            set
            {
                this.meshLength = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure MeshWidth
        {
            get
            {
                return this.meshWidth;
            }
            set
            {
                this.meshWidth = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure LongitudinalBarNominalDiameter
        {
            get
            {
                return this.longitudinalBarNominalDiameter;
            }
            set
            {
                this.longitudinalBarNominalDiameter = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure TransverseBarNominalDiameter
        {
            get
            {
                return this.transverseBarNominalDiameter;
            }
            set
            {
                this.transverseBarNominalDiameter = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure LongitudinalBarCrossSectionArea
        {
            get
            {
                return this.longitudinalBarCrossSectionArea;
            }
            set
            {
                this.longitudinalBarCrossSectionArea = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure TransverseBarCrossSectionArea
        {
            get
            {
                return this.transverseBarCrossSectionArea;
            }
            set
            {
                this.transverseBarCrossSectionArea = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure LongitudinalBarSpacing
        {
            get
            {
                return this.longitudinalBarSpacing;
            }
            set
            {
                this.longitudinalBarSpacing = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure TransverseBarSpacing
        {
            get
            {
                return this.transverseBarSpacing;
            }
            set
            {
                this.transverseBarSpacing = value;
            }
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel BendingShapeCode
        {
            get
            {
                return this.bendingShapeCode;
            }
            set
            {
                this.bendingShapeCode = value;
            }
        }
        
        [IfcAttribute]
        [FixedValueArrayAttribute(ElementType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect> BendingParameters
        {
            get
            {
                return this.bendingParameters;
            }
            set
            {
                this.bendingParameters = value;
            }
        }
    }
}
