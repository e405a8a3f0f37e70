using System;
using System.Linq;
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
    /// Entity IfcTendonAnchorType definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTendonAnchorType : IfcReinforcingElementType
    {
        private IfcTendonAnchorTypeEnum? _predefinedType;
        /// <summary>
        /// Attribute PredefinedType. 
        /// Identifies the pre-defined types of an anchor object from which the type required may be set. It utilises the pre-defined types catered for by the IfcAnchorType, but in addition includes an anchor head and a coupler when used to connect tendons together.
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
