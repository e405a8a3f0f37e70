using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTextStyle2X3 : IfcPresentationStyle2X3,IIfcSelectHolder, IPresentationStyle, IIfcEntity,IDrawingEntity
    {
        IIfcSelectHolder2 IIfcSelectHolder.GetSelect()
        {
	        return TextCharacterAppearance!=null?TextCharacterAppearance.Value as IIfcSelectHolder2:null;
        }

        IfcSelect IIfcSelectHolder.GetSelectCollection()
        {
	        return TextFontStyle;
        }
        private IfcCharacterStyleSelect2X3 textCharacterAppearance;
		
		
		
		private IfcTextStyleSelect2X3 textStyle;
		
		
		private IfcTextFontSelect2X3 textFontStyle;

        [EntityAttribute]
				public IfcCharacterStyleSelect2X3 TextCharacterAppearance
        {
            get
            {
	            return textCharacterAppearance;
            }
            set 
            {
	            textCharacterAppearance = value;
            }
        }
 
        [EntityAttribute]
				public IfcTextStyleSelect2X3 TextStyle
        {
            get
            {
	            return textStyle;
            }
            set 
            {
	            textStyle = value;
            }
        }
 
        [EntityAttribute]
				public IfcTextFontSelect2X3 TextFontStyle
        {
            get
            {
	            return textFontStyle;
            }
            set 
            {
	            textFontStyle = value;
            }
        }
    }
}
