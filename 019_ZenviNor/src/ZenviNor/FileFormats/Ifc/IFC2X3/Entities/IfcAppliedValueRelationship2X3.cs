namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcAppliedValueRelationship2X3 : IfcEntityBase
    {
        
        private IfcAppliedValue2X3 componentOfTotal;
        
        private IfcCollection<IfcAppliedValue2X3> components;
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcArithmeticOperatorEnum2X3> arithmeticOperator;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 name;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 description;
        
        [EntityAttribute()]
        public IfcAppliedValue2X3 ComponentOfTotal
        {
            get
            {
                return this.componentOfTotal;
            }
            set
            {
                this.componentOfTotal = value;
            }
        }
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcAppliedValue2X3))]
        public IfcCollection<IfcAppliedValue2X3> Components
        {
            get
            {
                return this.components;
            }
            set
            {
                this.components = value;
            }
        }
        
        [EntityAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcArithmeticOperatorEnum2X3> ArithmeticOperator
        {
            get
            {
                return this.arithmeticOperator;
            }
            set
            {
                this.arithmeticOperator = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
    }
}
