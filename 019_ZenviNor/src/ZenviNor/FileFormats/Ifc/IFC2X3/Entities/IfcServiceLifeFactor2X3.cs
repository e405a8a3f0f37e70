using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcServiceLifeFactor2X3 : IfcPropertySetDefinition2X3
    {
        private Nullable<IfcServiceLifeFactorTypeEnum2X3> predefinedType;
        private IfcMeasureValue2X3 upperValue;
        private IfcMeasureValue2X3 mostUsedValue;
        private IfcMeasureValue2X3 lowerValue;

        [EntityAttributeAttribute]
        public Nullable<IfcServiceLifeFactorTypeEnum2X3> PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcMeasureValue2X3 UpperValue
        {
            get { return this.upperValue; }
            set { this.upperValue = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcMeasureValue2X3 MostUsedValue
        {
            get { return this.mostUsedValue; }
            set { this.mostUsedValue = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcMeasureValue2X3 LowerValue
        {
            get { return this.lowerValue; }
            set { this.lowerValue = value; }
        }
    }
}
