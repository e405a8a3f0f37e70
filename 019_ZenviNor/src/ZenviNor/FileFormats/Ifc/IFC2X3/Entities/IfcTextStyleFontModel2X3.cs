using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTextStyleFontModel2X3 : IfcPreDefinedTextFont2X3,IIfcStringEntity, IEntityModel, INamedEntity, IDefinedEntity, IIfcEntity,IDrawingEntity
    {
        IfcCollection<string> IIfcStringEntity.GetStringValues()
        {
	        return FontFamily != null ? FontFamily.Select(x => x.Value) : null;
        }

        string IIfcStringEntity.GetStringValue()
        {
	        return FontStyle!=null?FontStyle.Value:null;
        }

        bool IIfcStringEntity.TryGetNumber(out double number)
        {
	        number = 0d;
	        if (FontSize != null && (FontSize.Value is IfcPositiveLengthMeasure2X3))
	        {
		        number = ((IfcPositiveLengthMeasure2X3) FontSize.Value).Value.Value;
		        return true;
	        }

	        return false;
        }
        private IfcCollection<IfcTextFontName2X3> fontFamily;
		
		
		
		private IfcFontStyle2X3 fontStyle;
		
		
		
		private IfcFontVariant2X3 fontVariant;
		
		
		
		private IfcFontWeight2X3 fontWeight;
		
		
		private IfcSizeSelect2X3 fontSize;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTextFontName2X3))]
				public IfcCollection<IfcTextFontName2X3> FontFamily
        {
            get
            {
	            return fontFamily;
            }
            set 
            {
	            fontFamily = value;
            }
        }
 
        [EntityAttribute]
				public IfcFontStyle2X3 FontStyle
        {
            get
            {
	            return fontStyle;
            }
            set 
            {
	            fontStyle = value;
            }
        }
 
        [EntityAttribute]
				public IfcFontVariant2X3 FontVariant
        {
            get
            {
	            return fontVariant;
            }
            set 
            {
	            fontVariant = value;
            }
        }
 
        [EntityAttribute]
				public IfcFontWeight2X3 FontWeight
        {
            get
            {
	            return fontWeight;
            }
            set 
            {
	            fontWeight = value;
            }
        }
 
        [EntityAttribute]
				public IfcSizeSelect2X3 FontSize
        {
            get
            {
	            return fontSize;
            }
            set 
            {
	            fontSize = value;
            }
        }
    }
}
