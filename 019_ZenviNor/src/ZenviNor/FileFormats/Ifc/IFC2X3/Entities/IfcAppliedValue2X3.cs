namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcAppliedValue2X3 : IfcEntityBase
    {
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 name;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 description;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAppliedValueSelect2X3 appliedValue;
        
        private IfcMeasureWithUnit2X3 unitBasis;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 applicableDate;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 fixedUntilDate;
        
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
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAppliedValueSelect2X3 AppliedValue
        {
            get
            {
                return this.appliedValue;
            }
            set
            {
                this.appliedValue = value;
            }
        }
        
        [EntityAttribute()]
        public IfcMeasureWithUnit2X3 UnitBasis
        {
            get
            {
                return this.unitBasis;
            }
            set
            {
                this.unitBasis = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 ApplicableDate
        {
            get
            {
                return this.applicableDate;
            }
            set
            {
                this.applicableDate = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDateTimeSelect2X3 FixedUntilDate
        {
            get
            {
                return this.fixedUntilDate;
            }
            set
            {
                this.fixedUntilDate = value;
            }
        }
        
        private bool IsReferencedBy(IfcReferencesValueDocument2X3 document)
        {
            if ((document.ReferencingValues != null))
            {
                return document.ReferencingValues.Contains(this);
            }
            return false;
        }
        
        private bool IsTotalOf(IfcAppliedValueRelationship2X3 relationship)
        {
            if (!object.ReferenceEquals(relationship.ComponentOfTotal, null))
            {
                return relationship.ComponentOfTotal.Equals((object)this);
            }
            return false;
        }
        
        private bool IsComponentOf(IfcAppliedValueRelationship2X3 relationship)
        {
            if ((relationship.Components != null))
            {
                return relationship.Components.Contains(this);
            }
            return false;
        }
    }
}
