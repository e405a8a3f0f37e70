using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity IfcCurtainWallType definition.
	///</summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCurtainWallType2X3 : IfcBuildingElementType2X3
	{
	
		/// <summary>
		/// <p>Parameter PredefinedType</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCurtainWallTypeEnum2X3? PredefinedType
		{
			get; set;
		}
	
	}
}
