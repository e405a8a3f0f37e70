using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcBuildingElementProxyType defines a list of standard building element types for proxies and it is typically used to group a set of element occurrences by its standard type. The list of standard building element types covers all Standard Subtype Options for IfcBuildingElementProxy.
    /// 
    /// HISTORY: New entity in IFC Release 2x
    /// 
    /// Property Sets for Object Occurrence
    /// 
    /// PSet_BuildingElementProxyCommon: This property set provides common attributes for all occurrences of IfcBuildingElementProxyType.
    /// 
    /// Property Sets for Object Types
    /// 
    /// PSet_BuildingElementProxyTypeCommon: This property set provides common attributes for all occurrences of IfcBuildingElementProxyType.
    /// 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBuildingElementProxyType : IfcBuildingElementType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBuildingElementProxyTypeEnum> predefinedType;

        // PredefinedType
        /// <summary>
        /// Standard Building Element Type this element is intended to provide.
        /// </summary>		
        [zkb]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBuildingElementProxyTypeEnum> PredefinedType
        {
            get
            {
                return predefinedType;
            }

            set
            {
                predefinedType = value; }
        }
    }

}
