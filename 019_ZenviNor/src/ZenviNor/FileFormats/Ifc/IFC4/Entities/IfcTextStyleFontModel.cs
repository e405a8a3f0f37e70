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
    /// Entity IfcTextStyleFontModel definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTextStyleFontModel : IfcPreDefinedTextFont, ldl
    {
        private IfcCollection<IfcTextFontName> _fontFamily;
        private IfcFontStyle _fontStyle;
        private IfcFontVariant _fontVariant;
        private IfcFontWeight _fontWeight;
        private IfcSizeSelect _fontSize;
        IfcCollection<string> ldl.__n70daff5187e66c95e8a647a6()
        {
            if (FontFamily == null)
                return null;
            return FontFamily.Select(fontName => fontName.Value);
        }

        string ldl.__nabe699d926e65c5e28c875c1()
        {
            if (FontStyle == null)
                return null;
            return FontStyle.Value;
        }

        bool ldl.__n705ca7a2d8793e1418e18eb2(out double size)
        {
            size = 0;
            if (FontSize != null && FontSize.Value is IfcPositiveLengthMeasure)
            {
                size = ((IfcPositiveLengthMeasure)FontSize.Value).Value.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Attribute FontFamily. 
        /// If it has a value then it shall be of length zero at least.
        /// </summary>
        [zkb]
        [yzj(fsyq=typeof(IfcTextFontName))]
        public IfcCollection<IfcTextFontName> FontFamily
        {
            get 
   {
    return _fontFamily;
   }
            set 
   {
    _fontFamily = value;
   }
        }
 
        /// <summary>
        /// Attribute FontStyle. 
        /// If it has a value then it shall be of length zero at least.
        /// </summary>
        [zkb]
        public IfcFontStyle FontStyle
        {
            get 
   {
    return _fontStyle;
   }
            set 
   {
    _fontStyle = value;
   }
        }
 
        /// <summary>
        /// Attribute FontVariant. 
        /// If it has a value then it shall be of length zero at least.
        /// </summary>
        [zkb]
        public IfcFontVariant FontVariant
        {
            get 
   {
    return _fontVariant;
   }
            set 
   {
    _fontVariant = value;
   }
        }
 
        /// <summary>
        /// Attribute FontWeight. 
        /// If it has a value then it shall be of length zero at least.
        /// </summary>
        [zkb]
        public IfcFontWeight FontWeight
        {
            get 
   {
    return _fontWeight;
   }
            set 
   {
    _fontWeight = value;
   }
        }
 
        /// <summary>
        /// Attribute FontSize. 
        /// If it has a value then it shall be of length zero at least.
        /// </summary>
        [zkb]
        public IfcSizeSelect FontSize
        {
            get 
   {
    return _fontSize;
   }
            set 
   {
    _fontSize = value;
   }
        }
    }
}
