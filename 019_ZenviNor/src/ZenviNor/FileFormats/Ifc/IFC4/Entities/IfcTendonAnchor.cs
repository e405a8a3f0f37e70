using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC.EntityFactory;
using ZenviNor.FileFormats.Ifc.IFCCommon;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //HEADER-SETTINGS
    // PRIVATE
    //ENDHEADER
    /// <summary>
    /// Entity IfcTendonAnchor definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTendonAnchor : IfcReinforcingElement
    {
        private IfcTendonAnchorTypeEnum? _predefinedType;
        /// <summary>
        /// Attribute PredefinedType. 
        /// Predefined generic types for an anchor that correspond to certain enumeration of the Anchor object. No pre-defined type exists.
        /// </summary>
        [zkb]
        public IfcTendonAnchorTypeEnum? PredefinedType
        {
            get 
   {
    return _predefinedType;
   }
            set 
   {
    _predefinedType = value;
   }
        }
    }
}
