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
    /// Entity IfcTextStyleForDefinedFont definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTextStyleForDefinedFont : IfcPresentationItem, czh
    {
        private IfcColour _colour;
        private IfcColour _backgroundColour;
        IfcSelect czh.__n7cdf97681ec2053d53cb3c6f()
        {
            return Colour;
        }

        /// <summary>
        /// Attribute Colour. 
        /// </summary>
        [zkb]
        public IfcColour Colour
        {
            get 
   {
    return _colour;
   }
            set 
   {
    _colour = value;
   }
        }
 
        /// <summary>
        /// Attribute BackgroundColour. 
        /// </summary>
        [zkb]
        public IfcColour BackgroundColour
        {
            get 
   {
    return _backgroundColour;
   }
            set 
   {
    _backgroundColour = value;
   }
        }
    }
}
