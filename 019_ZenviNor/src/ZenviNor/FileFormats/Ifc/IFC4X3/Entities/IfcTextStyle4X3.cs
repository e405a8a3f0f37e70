using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>In the definition of IfcTextStyle the sloping of text characters and the stroke weight used to draw the characters, the character point width and height, amongst other attributes are defined. The text style definition is equivalent to a named style of text. The IfcTextLiteral select which text style is to be used for a particular text symbol</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTextStyle4X3 : IfcPresentationStyle4X3, IIfcSelectHolder, IPresentationStyle, IIfcEntity, IDrawingEntity
	{
		/// <summary><para>The attribute defines the text appearance of this text style.  The default for any attribute which is not set should be "inherited" from the previous text style in the aggregate of text styles.</para></summary>
		[EntityAttribute]
		public IfcTextStyleForDefinedFont4X3 TextCharacterAppearance
		{
			get;
			set;
		}
		
		/// <summary><para>The text style must reference a referenced text model representing the extent that will contain the text generated with the use of this text style.The attribute is only valid for occurrence use, for type use it has to be ignored..</para></summary>
		[EntityAttribute]
		public IfcTextStyleTextModel4X3 TextStyle
		{
			get;
			set;
		}
		
		/// <summary><para>The attribute defines the text appearance of this text style.  The default for any attribute which is not set should be "inherited" from the previous text style in the aggregate of text styles.</para></summary>
		[EntityAttribute]
		public IfcTextFontSelect4X3 TextFontStyle
		{
			get;
			set;
		}
		
		/// <summary><para>Indicates whether the referenced styles are used for drawing presentations or for model representations, i.e. text appearance used within a 2D drawing that is non-derived versus a 3D model representation. This is used to indicate whether a model view leverages the use of styled or unstyled text.</para><para>E_NOTE: if omitted the style definitions can be used freely rather than restricted to one usage.</para></summary>
		[EntityAttribute]
		public IfcBoolean4X3 ModelOrDraughting
		{
			get;
			set;
		}
		
		IIfcSelectHolder2 IIfcSelectHolder.GetSelect()
		{
			return TextCharacterAppearance;
		}
		IfcSelect IIfcSelectHolder.GetSelectCollection()
		{
			return TextFontStyle;
		}
	}
}
