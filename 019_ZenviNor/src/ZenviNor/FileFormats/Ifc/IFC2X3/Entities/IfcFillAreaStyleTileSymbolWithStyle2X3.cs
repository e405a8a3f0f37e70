using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>This type of fill area style tile allows the user to override the style assigned to a symbol within a library IfcFillAreaStyleTiles or IfcFillStyleAreaTileSymbolWithStyle symbol fill. The user defined symbol replaces that defined in the referenced library, but all other attributes (such as the repetition pattern) remain as referenced from the library.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFillAreaStyleTileSymbolWithStyle2X3 : IfcGeometricRepresentationItem2X3
	{
		private IfcAnnotationSymbolOccurrence2X3 symbol;
		///<summary>
		///<para>Symbol (mandatory) The symbol definition which replaces that defined as a symbol source for the symbol fill array (i.e. this definition can reference a style from the library array or a style from another style library or be a new definition from scratch).</para>
		///</summary>
		[EntityAttribute]
		public IfcAnnotationSymbolOccurrence2X3 Symbol
		{
			get
			{
				return this.symbol;
			}
			set
			{
				this.symbol = value;
			}
		}
	}
}
