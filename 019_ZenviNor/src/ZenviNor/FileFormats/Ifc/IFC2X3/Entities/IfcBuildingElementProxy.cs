using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcBuildingElementProxy is a temporary object type and is used as specific substitution for objects of real unknown or varying types. 
    /// 
    /// When exchanging information, the actual object type assignments should be used as follows: CompositionType = PARTIAL, Name = OBJECT, LongName = GROUP_OF_ELEMENTS Example: A GROUP_OF_ELEMENTS is a partial object of BUILDING_SYSTEM and a proxy of deviating type. Both attributes should be used in conjunction.
    /// 
    /// The IfcBuildingElementProxy does not allow for different material layer sets for its occurrences via the inverse HasAssociations select statement. Rather the IfcMaterialList serves this data purpose, which is provided by the IfcMaterialSelect.
    /// 
    /// HISTORY: New entity in IFC2x Edition 2.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBuildingElementProxy : IfcBuildingElement
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElementCompositionEnum> compositionType;

        // CompositionType
        /// <summary>
        /// Identifies the decomposition type. In the case of IfcBuildingElementPart the value should be PARTIAL. This attribute could have values PANEL or LAYER provided that the instance is decomposed.
        /// </summary>		
        [zkb]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElementCompositionEnum> CompositionType
        {
            get
            {
                return compositionType;
            }

            set
            {
                compositionType = value; }
        }
    }

}
