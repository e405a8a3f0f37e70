using System;
using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcEnvironmentalImpactValue provides the quantities of environmental impacts that relate to IfcProduct or its specializations, or to a group of products (IfcGroup or its subtypes). The roll-up of all environmental impacts for an IfcProduct include the environmental impacts of the products that make up that product (as defined by the IfcRelNests relationship). Note that these environmental impact values do not consider the uncertainty of the value or whether the quantity was directly measured or estimated from similar objects.
    /// </summary>
    /// <remarks>
    /// IFC definition: ENTITY IfcEnvironmentalImpactValue
	///SUBTYPE OF IfcAppliedValue;
	///	ImpactType : 	IfcLabel;
	///	Category : OPTIONAL  	IfcEnvironmentalImpactCategoryEnum;
	///	UserDefinedCategory : OPTIONAL  	IfcLabel;
	///END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEnvironmentalImpactValue : IfcAppliedValue
    {
        #region Explicit attribute fields
        private IfcLabel mImpactType;
        private Nullable<IfcEnvironmentalImpactCategoryEnum> mCategory;
        private IfcLabel mUserDefinedCategory;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcLabel ImpactType {
            get { return mImpactType; }
            set { mImpactType = value; }
        }
        
        [PropertyAttribute]
        public Nullable<IfcEnvironmentalImpactCategoryEnum> Category {
            get { return mCategory; }
            set { mCategory = value; }
        }
        
        [PropertyAttribute]
        public IfcLabel UserDefinedCategory {
            get { return mUserDefinedCategory; }
            set { mUserDefinedCategory = value; }
        }
        #endregion
    }
}
