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
    /// Entity IfcTextStyle definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTextStyle : IfcPresentationStyle, jlm
    {
        private IfcTextStyleForDefinedFont _textCharacterAppearance;
        private IfcTextStyleTextModel _textStyle;
        private IfcTextFontSelect _textFontStyle;
        private IfcBoolean _modelOrDraughting;
        czh jlm.__n03b165b414410f77e2384306()
        {
            return TextCharacterAppearance;
        }

        IfcSelect jlm.__ne1877a0c9f06592ad6b45a11()
        {
            return TextFontStyle;
        }

        /// <summary>
        /// Attribute TextCharacterAppearance. 
        /// This attribute identifies the text character appearance characteristics such as coloring and background color.
        /// </summary>
        [zkb]
        public IfcTextStyleForDefinedFont TextCharacterAppearance
        {
            get 
   {
    return _textCharacterAppearance;
   }
            set 
   {
    _textCharacterAppearance = value;
   }
        }
 
        /// <summary>
        /// Attribute TextStyle. 
        /// This attribute identifies the styles to be applied to text and the manner in which the text is to be aligned.
        /// </summary>
        [zkb]
        public IfcTextStyleTextModel TextStyle
        {
            get 
   {
    return _textStyle;
   }
            set 
   {
    _textStyle = value;
   }
        }
 
        /// <summary>
        /// Attribute TextFontStyle. 
        /// The value is either pre-defined font (IfcPreDefinedTextFont) or a special font definition (IfcTextStyleFontModel).
        /// </summary>
        [zkb]
        public IfcTextFontSelect TextFontStyle
        {
            get 
   {
    return _textFontStyle;
   }
            set 
   {
    _textFontStyle = value;
   }
        }
 
        /// <summary>
        /// Attribute ModelOrDraughting. 
        /// </summary>
        [zkb]
        public IfcBoolean ModelOrDraughting
        {
            get 
   {
    return _modelOrDraughting;
   }
            set 
   {
    _modelOrDraughting = value;
   }
        }
    }
}
