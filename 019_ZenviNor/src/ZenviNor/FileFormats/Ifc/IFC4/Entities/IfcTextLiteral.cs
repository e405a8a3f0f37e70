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
    /// Entity IfcTextLiteral definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTextLiteral : IfcGeometricRepresentationItem, fmi
    {
        private IfcPresentableText _literal;
        private IfcAxis2Placement _placement;
        private IfcTextPath? _path;
        string fmi.__n3acb631aa0ea2b954f438373()
        {
            return Literal.Value;
        }

        IfcSelect fmi.__ndb5cd914b3e6b1d48d579f84()
        {
            return Placement;
        }

        /// <summary>
        /// Attribute Literal. 
        /// Specifies the text string.
        /// </summary>
        [zkb]
        public IfcPresentableText Literal
        {
            get 
   {
    return _literal;
   }
            set 
   {
    _literal = value;
   }
        }
 
        /// <summary>
        /// Attribute Placement. 
        /// Specifies how and in which direction the string shall be placed together with its baseline positioning.
        /// 
        /// HISTORY: Placement is optional until IFC2X3, but mandatory as of IFC4
        /// </summary>
        [zkb]
        public IfcAxis2Placement Placement
        {
            get 
   {
    return _placement;
   }
            set 
   {
    _placement = value;
   }
        }
 
        /// <summary>
        /// Attribute Path. 
        /// Defines the writing path of the literal from the text origin. The allowed enumerations are LEFT, RIGHT, UP, and DOWN meaning that the string is written from left to right, from right to left, or upwards or downwards typically applicable if Placement.RefDirection does indicate a direction not conform with Path.
        /// </summary>
        [zkb]
        public IfcTextPath? Path
        {
            get 
   {
    return _path;
   }
            set 
   {
    _path = value;
   }
        }
    }
}
