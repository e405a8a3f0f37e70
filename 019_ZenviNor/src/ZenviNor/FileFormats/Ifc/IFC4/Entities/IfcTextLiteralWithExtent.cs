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
    /// Entity IfcTextLiteralWithExtent definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTextLiteralWithExtent : IfcTextLiteral, hsb
    {
        private IfcPlanarExtent _extent;
        private IfcBoxAlignment _boxAlignment;
        vop hsb.__n992ed5a9c4fdd654310754d5()
        {
            return Extent;
        }

        string hsb.__n2964557be80ddf183974826b()
        {
            return BoxAlignment.Value.Value;
        }

        /// <summary>
        /// Attribute Extent. 
        /// Specifies the extent of the text literal, which may be used to define the limit or outline of some text. 
        /// </summary>
        [zkb]
        public IfcPlanarExtent Extent
        {
            get 
   {
    return _extent;
   }
            set 
   {
    _extent = value;
   }
        }
 
        /// <summary>
        /// Attribute BoxAlignment. 
        /// Specifies how the text is to be aligned within its extent.
        /// </summary>
        [zkb]
        public IfcBoxAlignment BoxAlignment
        {
            get 
   {
    return _boxAlignment;
   }
            set 
   {
    _boxAlignment = value;
   }
        }
    }
}
